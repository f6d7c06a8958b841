/*
 * Provides asynchronous calls to a reporting web service through WCF's ClientBase. They cover
 * reading and writing report definitions, creating and filling resources, getting and setting
 * report parameters, creating linked reports, and reading or changing a report's link. Each
 * operation takes the same path. The public XxxAsync method packs its arguments into an object
 * array and hands it to ClientBase.InvokeAsync with three delegates. OnBeginXxx unpacks that array
 * by position and starts the call on the channel, OnEndXxx finishes it with the matching
 * IAsyncResult and repacks any results into an object array, and OnXxxCompleted wraps those
 * results in event-args. The delegates are built on the first call of each operation and cached in
 * fields that later calls on the same client share.
 */
namespace C1.LightSwitch.PdfViewer.ReportingService {

    public partial class ReportingService2005SoapClient : System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>, C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap {

        /// <summary>
        /// Completion callback for GetReportDefinition, which InvokeAsync runs with its own
        /// completed-event args as the state. When ek is null the outcome is dropped. Otherwise the
        /// Results array, error, cancellation flag and user state are copied into a
        /// GetReportDefinitionCompletedEventArgs, and ek is invoked with this client and the new
        /// args.
        /// </summary>
        private void OnGetReportDefinitionCompleted(object state) {
            if ((this.ek != null)) {
                // InvokeAsync passes an InvokeAsyncCompletedEventArgs as the callback state, so
                // this cast matches what the base class sends; when the call failed, Error carries
                // the exception.
                System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.ek(this, new GetReportDefinitionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Shorthand that passes a null user state, so the completion args carry null in UserState
        /// and overlapping calls cannot be told apart by it.
        /// </summary>
        public void GetReportDefinitionAsync(string Report) {
            this.GetReportDefinitionAsync(Report, null);
        }

        /// <summary>
        /// Starts GetReportDefinition without blocking; the caller learns the outcome only through
        /// the completion callback. Each delegate below is created only while its field is still
        /// null, so the first call builds them and every later call reuses the same instances.
        /// </summary>
        public void GetReportDefinitionAsync(string Report, object userState) {
            if ((this.onBeginGetReportDefinitionDelegate == null)) {
                this.onBeginGetReportDefinitionDelegate = new System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginGetReportDefinition);
            }
            if ((this.onEndGetReportDefinitionDelegate == null)) {
                this.onEndGetReportDefinitionDelegate = new System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.EndOperationDelegate(this.OnEndGetReportDefinition);
            }
            if ((this.onGetReportDefinitionCompletedDelegate == null)) {
                this.onGetReportDefinitionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetReportDefinitionCompleted);
            }
            // The array becomes the inValues argument of the begin delegate, with Report at index
            // 0. userState is not inspected here; it travels through to the completion args
            // unchanged.
            base.InvokeAsync(this.onBeginGetReportDefinitionDelegate, new object[] {
                        Report}, this.onEndGetReportDefinitionDelegate, this.onGetReportDefinitionCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit interface implementation that forwards the request message to the channel
        /// proxy. Because it is explicit, it can only be reached through a ReportingService2005Soap
        /// reference, which is why the private overload below casts this.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.BeginSetReportDefinition(C1.LightSwitch.PdfViewer.ReportingService.SetReportDefinitionRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetReportDefinition(request, callback, asyncState);
        }
        
        /// <summary>
        /// Builds a SetReportDefinitionRequest from the loose arguments, so
        /// SetReportDefinitionAsync can work with a report name and a byte array instead of the
        /// message type.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginSetReportDefinition(string Report, byte[] Definition, System.AsyncCallback callback, object asyncState) {
            C1.LightSwitch.PdfViewer.ReportingService.SetReportDefinitionRequest inValue = new C1.LightSwitch.PdfViewer.ReportingService.SetReportDefinitionRequest();
            inValue.Report = Report;
            inValue.Definition = Definition;
            // The explicit implementation is not visible through the class type, so casting this
            // to the interface is the only way to reach it from here.
            return ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).BeginSetReportDefinition(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the whole response message, which the private EndSetReportDefinition unwraps.
        /// The result must be the IAsyncResult returned by the matching Begin call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        C1.LightSwitch.PdfViewer.ReportingService.SetReportDefinitionResponse C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.EndSetReportDefinition(System.IAsyncResult result) {
            return base.Channel.EndSetReportDefinition(result);
        }
        
        /// <summary>
        /// Finishes the call and keeps only the Warnings array from the response. A failure thrown
        /// by the channel's End call leaves this method, and InvokeAsync then reports it through
        /// Error instead of Results.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private C1.LightSwitch.PdfViewer.ReportingService.Warning[] EndSetReportDefinition(System.IAsyncResult result) {
            C1.LightSwitch.PdfViewer.ReportingService.SetReportDefinitionResponse retVal = ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).EndSetReportDefinition(result);
            return retVal.Warnings;
        }
        
        /// <summary>
        /// Begin delegate for InvokeAsync. It reads inValues by position, so index 0 must hold the
        /// report name and index 1 the definition bytes, in the same order SetReportDefinitionAsync
        /// uses when it builds the array. A swapped order would fail here with an
        /// InvalidCastException, because the two entries have different types.
        /// </summary>
        private System.IAsyncResult OnBeginSetReportDefinition(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Report = ((string)(inValues[0]));
            byte[] Definition = ((byte[])(inValues[1]));
            return this.BeginSetReportDefinition(Report, Definition, callback, asyncState);
        }
        
        /// <summary>
        /// End delegate: wraps the warnings in a one-element array, which reaches
        /// OnSetReportDefinitionCompleted as e.Results with the warnings at index 0.
        /// </summary>
        private object[] OnEndSetReportDefinition(System.IAsyncResult result) {
            C1.LightSwitch.PdfViewer.ReportingService.Warning[] retVal = this.EndSetReportDefinition(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Completion callback for SetReportDefinition. It does nothing while el is null. Otherwise
        /// it passes Results, error, cancellation and user state into a
        /// SetReportDefinitionCompletedEventArgs and invokes el with this client.
        /// </summary>
        private void OnSetReportDefinitionCompleted(object state) {
            if ((this.el != null)) {
                System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.el(this, new SetReportDefinitionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Shorthand with a null user state.
        /// </summary>
        public void SetReportDefinitionAsync(string Report, byte[] Definition) {
            this.SetReportDefinitionAsync(Report, Definition, null);
        }
        
        /// <summary>
        /// Uses the same lazy delegate set-up as GetReportDefinitionAsync, with its own three
        /// fields, so the cached delegates of one operation never affect another.
        /// </summary>
        public void SetReportDefinitionAsync(string Report, byte[] Definition, object userState) {
            if ((this.onBeginSetReportDefinitionDelegate == null)) {
                this.onBeginSetReportDefinitionDelegate = new System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginSetReportDefinition);
            }
            if ((this.onEndSetReportDefinitionDelegate == null)) {
                this.onEndSetReportDefinitionDelegate = new System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.EndOperationDelegate(this.OnEndSetReportDefinition);
            }
            if ((this.onSetReportDefinitionCompletedDelegate == null)) {
                this.onSetReportDefinitionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetReportDefinitionCompleted);
            }
            // The order Report, Definition is the contract with OnBeginSetReportDefinition's index
            // reads.
            base.InvokeAsync(this.onBeginSetReportDefinitionDelegate, new object[] {
                        Report,
                        Definition}, this.onEndSetReportDefinitionDelegate, this.onSetReportDefinitionCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards the CreateResource request message to the channel proxy.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.BeginCreateResource(C1.LightSwitch.PdfViewer.ReportingService.CreateResourceRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateResource(request, callback, asyncState);
        }
        
        /// <summary>
        /// Copies six arguments into a CreateResourceRequest without checking them, so a null
        /// Parent, Contents or Properties goes into the request as given.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginCreateResource(string Resource, string Parent, bool Overwrite, byte[] Contents, string MimeType, C1.LightSwitch.PdfViewer.ReportingService.Property[] Properties, System.AsyncCallback callback, object asyncState) {
            C1.LightSwitch.PdfViewer.ReportingService.CreateResourceRequest inValue = new C1.LightSwitch.PdfViewer.ReportingService.CreateResourceRequest();
            inValue.Resource = Resource;
            inValue.Parent = Parent;
            inValue.Overwrite = Overwrite;
            inValue.Contents = Contents;
            inValue.MimeType = MimeType;
            inValue.Properties = Properties;
            // The explicit interface member is reachable only through this cast.
            return ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).BeginCreateResource(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the response message; the private EndCreateResource discards it.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        C1.LightSwitch.PdfViewer.ReportingService.CreateResourceResponse C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.EndCreateResource(System.IAsyncResult result) {
            return base.Channel.EndCreateResource(result);
        }
        
        /// <summary>
        /// Completes the call and throws away the response object. Its effect is to finish the
        /// operation and let any channel failure propagate to InvokeAsync.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private void EndCreateResource(System.IAsyncResult result) {
            ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).EndCreateResource(result);
        }
        
        /// <summary>
        /// Indices 0 to 5 hold Resource, Parent, Overwrite, Contents, MimeType and Properties, as
        /// CreateResourceAsync builds them. Resource, Parent and MimeType are all strings, so
        /// swapping any two in the array would not fail here but would send the wrong values. Index
        /// 2 must hold a boxed bool, because unboxing null or another type throws.
        /// </summary>
        private System.IAsyncResult OnBeginCreateResource(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Resource = ((string)(inValues[0]));
            string Parent = ((string)(inValues[1]));
            bool Overwrite = ((bool)(inValues[2]));
            byte[] Contents = ((byte[])(inValues[3]));
            string MimeType = ((string)(inValues[4]));
            C1.LightSwitch.PdfViewer.ReportingService.Property[] Properties = ((C1.LightSwitch.PdfViewer.ReportingService.Property[])(inValues[5]));
            return this.BeginCreateResource(Resource, Parent, Overwrite, Contents, MimeType, Properties, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null because the operation yields no value; OnCreateResourceCompleted therefore
        /// builds plain AsyncCompletedEventArgs with no Results.
        /// </summary>
        private object[] OnEndCreateResource(System.IAsyncResult result) {
            this.EndCreateResource(result);
            return null;
        }
        
        /// <summary>
        /// Completion callback for CreateResource. It is skipped while em is null. Only error,
        /// cancellation and user state are forwarded, since the end delegate produced no results.
        /// </summary>
        private void OnCreateResourceCompleted(object state) {
            if ((this.em != null)) {
                System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.em(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Shorthand with a null user state.
        /// </summary>
        public void CreateResourceAsync(string Resource, string Parent, bool Overwrite, byte[] Contents, string MimeType, C1.LightSwitch.PdfViewer.ReportingService.Property[] Properties) {
            this.CreateResourceAsync(Resource, Parent, Overwrite, Contents, MimeType, Properties, null);
        }
        
        /// <summary>
        /// Overwrite is boxed when the array is built below and unboxed again in
        /// OnBeginCreateResource. The three CreateResource delegates are cached separately from
        /// every other operation's.
        /// </summary>
        public void CreateResourceAsync(string Resource, string Parent, bool Overwrite, byte[] Contents, string MimeType, C1.LightSwitch.PdfViewer.ReportingService.Property[] Properties, object userState) {
            if ((this.onBeginCreateResourceDelegate == null)) {
                this.onBeginCreateResourceDelegate = new System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginCreateResource);
            }
            if ((this.onEndCreateResourceDelegate == null)) {
                this.onEndCreateResourceDelegate = new System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.EndOperationDelegate(this.OnEndCreateResource);
            }
            if ((this.onCreateResourceCompletedDelegate == null)) {
                this.onCreateResourceCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateResourceCompleted);
            }
            // The element order must match the index reads in OnBeginCreateResource exactly; the
            // compiler cannot check it because every element is typed object.
            base.InvokeAsync(this.onBeginCreateResourceDelegate, new object[] {
                        Resource,
                        Parent,
                        Overwrite,
                        Contents,
                        MimeType,
                        Properties}, this.onEndCreateResourceDelegate, this.onCreateResourceCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards the SetResourceContents request message to the channel proxy.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.BeginSetResourceContents(C1.LightSwitch.PdfViewer.ReportingService.SetResourceContentsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetResourceContents(request, callback, asyncState);
        }
        
        /// <summary>
        /// Builds a SetResourceContentsRequest from the resource path, content bytes and MIME type,
        /// passing each value as given.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginSetResourceContents(string Resource, byte[] Contents, string MimeType, System.AsyncCallback callback, object asyncState) {
            C1.LightSwitch.PdfViewer.ReportingService.SetResourceContentsRequest inValue = new C1.LightSwitch.PdfViewer.ReportingService.SetResourceContentsRequest();
            inValue.Resource = Resource;
            inValue.Contents = Contents;
            inValue.MimeType = MimeType;
            // Cast needed to reach the explicit interface member.
            return ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).BeginSetResourceContents(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the response message, which the private EndSetResourceContents discards.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        C1.LightSwitch.PdfViewer.ReportingService.SetResourceContentsResponse C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.EndSetResourceContents(System.IAsyncResult result) {
            return base.Channel.EndSetResourceContents(result);
        }
        
        /// <summary>
        /// Finishes the call and drops the response; any failure from the channel still propagates
        /// to InvokeAsync.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private void EndSetResourceContents(System.IAsyncResult result) {
            ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).EndSetResourceContents(result);
        }
        
        /// <summary>
        /// Resource at index 0 and MimeType at index 2 are both strings. Exchanging them in
        /// SetResourceContentsAsync would still compile and run, but would send the wrong values.
        /// </summary>
        private System.IAsyncResult OnBeginSetResourceContents(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Resource = ((string)(inValues[0]));
            byte[] Contents = ((byte[])(inValues[1]));
            string MimeType = ((string)(inValues[2]));
            return this.BeginSetResourceContents(Resource, Contents, MimeType, callback, asyncState);
        }
        
        /// <summary>
        /// No result value, so null is returned and the completion args carry no Results.
        /// </summary>
        private object[] OnEndSetResourceContents(System.IAsyncResult result) {
            this.EndSetResourceContents(result);
            return null;
        }
        
        /// <summary>
        /// Completion callback for SetResourceContents: skipped while en is null; otherwise only
        /// error, cancellation and user state are forwarded.
        /// </summary>
        private void OnSetResourceContentsCompleted(object state) {
            if ((this.en != null)) {
                System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.en(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Shorthand with a null user state.
        /// </summary>
        public void SetResourceContentsAsync(string Resource, byte[] Contents, string MimeType) {
            this.SetResourceContentsAsync(Resource, Contents, MimeType, null);
        }
        
        /// <summary>
        /// Same lazy delegate set-up, with fields of its own for SetResourceContents.
        /// </summary>
        public void SetResourceContentsAsync(string Resource, byte[] Contents, string MimeType, object userState) {
            if ((this.onBeginSetResourceContentsDelegate == null)) {
                this.onBeginSetResourceContentsDelegate = new System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginSetResourceContents);
            }
            if ((this.onEndSetResourceContentsDelegate == null)) {
                this.onEndSetResourceContentsDelegate = new System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.EndOperationDelegate(this.OnEndSetResourceContents);
            }
            if ((this.onSetResourceContentsCompletedDelegate == null)) {
                this.onSetResourceContentsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetResourceContentsCompleted);
            }
            // Order Resource, Contents, MimeType, matching OnBeginSetResourceContents.
            base.InvokeAsync(this.onBeginSetResourceContentsDelegate, new object[] {
                        Resource,
                        Contents,
                        MimeType}, this.onEndSetResourceContentsDelegate, this.onSetResourceContentsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards the GetResourceContents request message to the channel proxy.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.BeginGetResourceContents(C1.LightSwitch.PdfViewer.ReportingService.GetResourceContentsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetResourceContents(request, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the single resource name in a GetResourceContentsRequest.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetResourceContents(string Resource, System.AsyncCallback callback, object asyncState) {
            C1.LightSwitch.PdfViewer.ReportingService.GetResourceContentsRequest inValue = new C1.LightSwitch.PdfViewer.ReportingService.GetResourceContentsRequest();
            inValue.Resource = Resource;
            return ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).BeginGetResourceContents(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the full response message, which holds both the contents and the MIME type.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        C1.LightSwitch.PdfViewer.ReportingService.GetResourceContentsResponse C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.EndGetResourceContents(System.IAsyncResult result) {
            return base.Channel.EndGetResourceContents(result);
        }
        
        /// <summary>
        /// Splits the response in two: the MIME type leaves through the out parameter and the
        /// content bytes through the return value, so OnEndGetResourceContents gets both from one
        /// End call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private byte[] EndGetResourceContents(System.IAsyncResult result, out string MimeType) {
            C1.LightSwitch.PdfViewer.ReportingService.GetResourceContentsResponse retVal = ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).EndGetResourceContents(result);
            MimeType = retVal.MimeType;
            return retVal.Contents;
        }
        
        /// <summary>
        /// Only index 0, the resource name, is read.
        /// </summary>
        private System.IAsyncResult OnBeginGetResourceContents(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Resource = ((string)(inValues[0]));
            return this.BeginGetResourceContents(Resource, callback, asyncState);
        }
        
        /// <summary>
        /// Results order is MIME type at index 0 and content bytes at index 1, the reverse of
        /// EndGetResourceContents' return-then-out order. Anything reading e.Results for this
        /// operation must use these positions.
        /// </summary>
        private object[] OnEndGetResourceContents(System.IAsyncResult result) {
            string MimeType;
            byte[] retVal = this.EndGetResourceContents(result, out MimeType);
            return new object[] {
                    MimeType,
                    retVal};
        }
        
        /// <summary>
        /// Completion callback for GetResourceContents: while eo is not null, the two-element
        /// Results array is passed with error, cancellation and user state into a
        /// GetResourceContentsCompletedEventArgs.
        /// </summary>
        private void OnGetResourceContentsCompleted(object state) {
            if ((this.eo != null)) {
                System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.eo(this, new GetResourceContentsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Shorthand with a null user state.
        /// </summary>
        public void GetResourceContentsAsync(string Resource) {
            this.GetResourceContentsAsync(Resource, null);
        }
        
        /// <summary>
        /// Same lazy delegate set-up, with fields of its own for GetResourceContents.
        /// </summary>
        public void GetResourceContentsAsync(string Resource, object userState) {
            if ((this.onBeginGetResourceContentsDelegate == null)) {
                this.onBeginGetResourceContentsDelegate = new System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginGetResourceContents);
            }
            if ((this.onEndGetResourceContentsDelegate == null)) {
                this.onEndGetResourceContentsDelegate = new System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.EndOperationDelegate(this.OnEndGetResourceContents);
            }
            if ((this.onGetResourceContentsCompletedDelegate == null)) {
                this.onGetResourceContentsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetResourceContentsCompleted);
            }
            base.InvokeAsync(this.onBeginGetResourceContentsDelegate, new object[] {
                        Resource}, this.onEndGetResourceContentsDelegate, this.onGetResourceContentsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// GetReportParameters has no message wrapper. Its five parameters go straight to the
        /// channel, so there is no private overload, and OnBeginGetReportParameters calls this
        /// member through the interface.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.BeginGetReportParameters(string Report, string HistoryID, bool ForRendering, C1.LightSwitch.PdfViewer.ReportingService.ParameterValue[] Values, C1.LightSwitch.PdfViewer.ReportingService.DataSourceCredentials[] Credentials, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetReportParameters(Report, HistoryID, ForRendering, Values, Credentials, callback, asyncState);
        }
        
        /// <summary>
        /// The channel returns the ReportParameter array directly, with no response object to
        /// unwrap.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        C1.LightSwitch.PdfViewer.ReportingService.ReportParameter[] C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.EndGetReportParameters(System.IAsyncResult result) {
            return base.Channel.EndGetReportParameters(result);
        }
        
        /// <summary>
        /// Unpacks by position: Report and HistoryID are strings at 0 and 1, ForRendering is a
        /// boxed bool at 2, then the Values and Credentials arrays at 3 and 4. The two strings can
        /// only be told apart by their index.
        /// </summary>
        private System.IAsyncResult OnBeginGetReportParameters(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Report = ((string)(inValues[0]));
            string HistoryID = ((string)(inValues[1]));
            bool ForRendering = ((bool)(inValues[2]));
            C1.LightSwitch.PdfViewer.ReportingService.ParameterValue[] Values = ((C1.LightSwitch.PdfViewer.ReportingService.ParameterValue[])(inValues[3]));
            C1.LightSwitch.PdfViewer.ReportingService.DataSourceCredentials[] Credentials = ((C1.LightSwitch.PdfViewer.ReportingService.DataSourceCredentials[])(inValues[4]));
            // Casts to the interface because the Begin member it calls is an explicit
            // implementation.
            return ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).BeginGetReportParameters(Report, HistoryID, ForRendering, Values, Credentials, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the parameter array as the single element of Results, at index 0.
        /// </summary>
        private object[] OnEndGetReportParameters(System.IAsyncResult result) {
            C1.LightSwitch.PdfViewer.ReportingService.ReportParameter[] retVal = ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).EndGetReportParameters(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Completion callback for GetReportParameters: while ep is not null, Results and the
        /// status fields go into a GetReportParametersCompletedEventArgs.
        /// </summary>
        private void OnGetReportParametersCompleted(object state) {
            if ((this.ep != null)) {
                System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.ep(this, new GetReportParametersCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Shorthand with a null user state; HistoryID, Values and Credentials are passed on as
        /// given, null included.
        /// </summary>
        public void GetReportParametersAsync(string Report, string HistoryID, bool ForRendering, C1.LightSwitch.PdfViewer.ReportingService.ParameterValue[] Values, C1.LightSwitch.PdfViewer.ReportingService.DataSourceCredentials[] Credentials) {
            this.GetReportParametersAsync(Report, HistoryID, ForRendering, Values, Credentials, null);
        }
        
        /// <summary>
        /// Same lazy delegate set-up, with fields of its own for GetReportParameters.
        /// </summary>
        public void GetReportParametersAsync(string Report, string HistoryID, bool ForRendering, C1.LightSwitch.PdfViewer.ReportingService.ParameterValue[] Values, C1.LightSwitch.PdfViewer.ReportingService.DataSourceCredentials[] Credentials, object userState) {
            if ((this.onBeginGetReportParametersDelegate == null)) {
                this.onBeginGetReportParametersDelegate = new System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginGetReportParameters);
            }
            if ((this.onEndGetReportParametersDelegate == null)) {
                this.onEndGetReportParametersDelegate = new System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.EndOperationDelegate(this.OnEndGetReportParameters);
            }
            if ((this.onGetReportParametersCompletedDelegate == null)) {
                this.onGetReportParametersCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetReportParametersCompleted);
            }
            // Order Report, HistoryID, ForRendering, Values, Credentials, matching the index reads
            // in OnBeginGetReportParameters.
            base.InvokeAsync(this.onBeginGetReportParametersDelegate, new object[] {
                        Report,
                        HistoryID,
                        ForRendering,
                        Values,
                        Credentials}, this.onEndGetReportParametersDelegate, this.onGetReportParametersCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards the report name and parameter array straight to the channel, with no request
        /// message built.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.BeginSetReportParameters(string Report, C1.LightSwitch.PdfViewer.ReportingService.ReportParameter[] Parameters, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetReportParameters(Report, Parameters, callback, asyncState);
        }
        
        /// <summary>
        /// Has no return value; its role is to complete the call and surface any failure from the
        /// channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.EndSetReportParameters(System.IAsyncResult result) {
            base.Channel.EndSetReportParameters(result);
        }
        
        /// <summary>
        /// Index 0 is the report name and index 1 the ReportParameter array, as
        /// SetReportParametersAsync builds them.
        /// </summary>
        private System.IAsyncResult OnBeginSetReportParameters(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Report = ((string)(inValues[0]));
            C1.LightSwitch.PdfViewer.ReportingService.ReportParameter[] Parameters = ((C1.LightSwitch.PdfViewer.ReportingService.ReportParameter[])(inValues[1]));
            return ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).BeginSetReportParameters(Report, Parameters, callback, asyncState);
        }
        
        /// <summary>
        /// The End call yields nothing, so null is returned and OnSetReportParametersCompleted
        /// builds args without Results.
        /// </summary>
        private object[] OnEndSetReportParameters(System.IAsyncResult result) {
            ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).EndSetReportParameters(result);
            return null;
        }
        
        /// <summary>
        /// Completion callback for SetReportParameters: skipped while eq is null; otherwise error,
        /// cancellation and user state are forwarded.
        /// </summary>
        private void OnSetReportParametersCompleted(object state) {
            if ((this.eq != null)) {
                System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.eq(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Shorthand with a null user state.
        /// </summary>
        public void SetReportParametersAsync(string Report, C1.LightSwitch.PdfViewer.ReportingService.ReportParameter[] Parameters) {
            this.SetReportParametersAsync(Report, Parameters, null);
        }
        
        /// <summary>
        /// Same lazy delegate set-up, with fields of its own for SetReportParameters.
        /// </summary>
        public void SetReportParametersAsync(string Report, C1.LightSwitch.PdfViewer.ReportingService.ReportParameter[] Parameters, object userState) {
            if ((this.onBeginSetReportParametersDelegate == null)) {
                this.onBeginSetReportParametersDelegate = new System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginSetReportParameters);
            }
            if ((this.onEndSetReportParametersDelegate == null)) {
                this.onEndSetReportParametersDelegate = new System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.EndOperationDelegate(this.OnEndSetReportParameters);
            }
            if ((this.onSetReportParametersCompletedDelegate == null)) {
                this.onSetReportParametersCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetReportParametersCompleted);
            }
            base.InvokeAsync(this.onBeginSetReportParametersDelegate, new object[] {
                        Report,
                        Parameters}, this.onEndSetReportParametersDelegate, this.onSetReportParametersCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Passes the four CreateLinkedReport parameters straight to the channel, with no request
        /// message.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.BeginCreateLinkedReport(string Report, string Parent, string Link, C1.LightSwitch.PdfViewer.ReportingService.Property[] Properties, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateLinkedReport(Report, Parent, Link, Properties, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the call; the only outcome is success or a thrown failure.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.EndCreateLinkedReport(System.IAsyncResult result) {
            base.Channel.EndCreateLinkedReport(result);
        }
        
        /// <summary>
        /// Report, Parent and Link are all strings at indices 0 to 2, so only their position tells
        /// them apart. The array in CreateLinkedReportAsync must list them in this same order.
        /// </summary>
        private System.IAsyncResult OnBeginCreateLinkedReport(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Report = ((string)(inValues[0]));
            string Parent = ((string)(inValues[1]));
            string Link = ((string)(inValues[2]));
            C1.LightSwitch.PdfViewer.ReportingService.Property[] Properties = ((C1.LightSwitch.PdfViewer.ReportingService.Property[])(inValues[3]));
            return ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).BeginCreateLinkedReport(Report, Parent, Link, Properties, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null because there is no value; the completion args therefore carry no Results.
        /// </summary>
        private object[] OnEndCreateLinkedReport(System.IAsyncResult result) {
            ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).EndCreateLinkedReport(result);
            return null;
        }
        
        /// <summary>
        /// Completion callback for CreateLinkedReport: skipped while er is null; otherwise error,
        /// cancellation and user state are forwarded.
        /// </summary>
        private void OnCreateLinkedReportCompleted(object state) {
            if ((this.er != null)) {
                System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.er(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Shorthand with a null user state.
        /// </summary>
        public void CreateLinkedReportAsync(string Report, string Parent, string Link, C1.LightSwitch.PdfViewer.ReportingService.Property[] Properties) {
            this.CreateLinkedReportAsync(Report, Parent, Link, Properties, null);
        }
        
        /// <summary>
        /// Same lazy delegate set-up, with fields of its own for CreateLinkedReport.
        /// </summary>
        public void CreateLinkedReportAsync(string Report, string Parent, string Link, C1.LightSwitch.PdfViewer.ReportingService.Property[] Properties, object userState) {
            if ((this.onBeginCreateLinkedReportDelegate == null)) {
                this.onBeginCreateLinkedReportDelegate = new System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginCreateLinkedReport);
            }
            if ((this.onEndCreateLinkedReportDelegate == null)) {
                this.onEndCreateLinkedReportDelegate = new System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.EndOperationDelegate(this.OnEndCreateLinkedReport);
            }
            if ((this.onCreateLinkedReportCompletedDelegate == null)) {
                this.onCreateLinkedReportCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateLinkedReportCompleted);
            }
            // Order Report, Parent, Link, Properties, matching OnBeginCreateLinkedReport.
            base.InvokeAsync(this.onBeginCreateLinkedReportDelegate, new object[] {
                        Report,
                        Parent,
                        Link,
                        Properties}, this.onEndCreateLinkedReportDelegate, this.onCreateLinkedReportCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Passes the report name straight to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.BeginGetReportLink(string Report, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetReportLink(Report, callback, asyncState);
        }
        
        /// <summary>
        /// The channel returns the link as a plain string.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        string C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.EndGetReportLink(System.IAsyncResult result) {
            return base.Channel.EndGetReportLink(result);
        }
        
        /// <summary>
        /// Only the report name at index 0 is read.
        /// </summary>
        private System.IAsyncResult OnBeginGetReportLink(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Report = ((string)(inValues[0]));
            return ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).BeginGetReportLink(Report, callback, asyncState);
        }
        
        /// <summary>
        /// Places the link string at index 0 of Results.
        /// </summary>
        private object[] OnEndGetReportLink(System.IAsyncResult result) {
            string retVal = ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).EndGetReportLink(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Completion callback for GetReportLink: while es is not null, Results and the status
        /// fields go into a GetReportLinkCompletedEventArgs.
        /// </summary>
        private void OnGetReportLinkCompleted(object state) {
            if ((this.es != null)) {
                System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.es(this, new GetReportLinkCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Shorthand with a null user state.
        /// </summary>
        public void GetReportLinkAsync(string Report) {
            this.GetReportLinkAsync(Report, null);
        }
        
        /// <summary>
        /// Same lazy delegate set-up, with fields of its own for GetReportLink.
        /// </summary>
        public void GetReportLinkAsync(string Report, object userState) {
            if ((this.onBeginGetReportLinkDelegate == null)) {
                this.onBeginGetReportLinkDelegate = new System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginGetReportLink);
            }
            if ((this.onEndGetReportLinkDelegate == null)) {
                this.onEndGetReportLinkDelegate = new System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.EndOperationDelegate(this.OnEndGetReportLink);
            }
            if ((this.onGetReportLinkCompletedDelegate == null)) {
                this.onGetReportLinkCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetReportLinkCompleted);
            }
            base.InvokeAsync(this.onBeginGetReportLinkDelegate, new object[] {
                        Report}, this.onEndGetReportLinkDelegate, this.onGetReportLinkCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Passes the report name and new link straight to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.BeginSetReportLink(string Report, string Link, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetReportLink(Report, Link, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the call; it returns nothing and rethrows any channel failure.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.EndSetReportLink(System.IAsyncResult result) {
            base.Channel.EndSetReportLink(result);
        }
        
        /// <summary>
        /// Report at index 0 and Link at index 1 are both strings, so reversing them in
        /// SetReportLinkAsync would run without error but send the wrong values.
        /// </summary>
        private System.IAsyncResult OnBeginSetReportLink(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Report = ((string)(inValues[0]));
            string Link = ((string)(inValues[1]));
            return ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).BeginSetReportLink(Report, Link, callback, asyncState);
        }
        
        /// <summary>
        /// No value, so null is returned and the completion args carry no Results.
        /// </summary>
        private object[] OnEndSetReportLink(System.IAsyncResult result) {
            ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).EndSetReportLink(result);
            return null;
        }
        
        /// <summary>
        /// Completion callback for SetReportLink: skipped while et is null; otherwise error,
        /// cancellation and user state are forwarded.
        /// </summary>
        private void OnSetReportLinkCompleted(object state) {
            if ((this.et != null)) {
                System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.et(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Shorthand with a null user state.
        /// </summary>
        public void SetReportLinkAsync(string Report, string Link) {
            this.SetReportLinkAsync(Report, Link, null);
        }
        
        /// <summary>
        /// Same lazy delegate set-up, with fields of its own for SetReportLink.
        /// </summary>
        public void SetReportLinkAsync(string Report, string Link, object userState) {
            if ((this.onBeginSetReportLinkDelegate == null)) {
                this.onBeginSetReportLinkDelegate = new System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginSetReportLink);
            }
            if ((this.onEndSetReportLinkDelegate == null)) {
                this.onEndSetReportLinkDelegate = new System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.EndOperationDelegate(this.OnEndSetReportLink);
            }
            if ((this.onSetReportLinkCompletedDelegate == null)) {
                this.onSetReportLinkCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetReportLinkCompleted);
            }
            // Order Report, Link, matching the index reads in OnBeginSetReportLink.
            base.InvokeAsync(this.onBeginSetReportLinkDelegate, new object[] {
                        Report,
                        Link}, this.onEndSetReportLinkDelegate, this.onSetReportLinkCompletedDelegate, userState);
        }
    }
}
