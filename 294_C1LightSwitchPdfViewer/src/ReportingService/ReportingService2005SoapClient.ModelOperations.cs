namespace C1.LightSwitch.PdfViewer.ReportingService {
    public partial class ReportingService2005SoapClient : System.ServiceModel.ClientBase<ReportingService2005Soap>, ReportingService2005Soap {
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginLogoff(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLogoff(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void ReportingService2005Soap.EndLogoff(System.IAsyncResult result) {
            base.Channel.EndLogoff(result);
        }
        
        private System.IAsyncResult OnBeginLogoff(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((ReportingService2005Soap)(this)).BeginLogoff(callback, asyncState);
        }
        
        private object[] OnEndLogoff(System.IAsyncResult result) {
            ((ReportingService2005Soap)(this)).EndLogoff(result);
            return null;
        }
        
        private void OnLogoffCompleted(object state) {
            if ((this.LogoffCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.LogoffCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void LogoffAsync() {
            this.LogoffAsync(null);
        }
        
        public void LogoffAsync(object userState) {
            if ((this.onBeginLogoffDelegate == null)) {
                this.onBeginLogoffDelegate = new BeginOperationDelegate(this.OnBeginLogoff);
            }
            if ((this.onEndLogoffDelegate == null)) {
                this.onEndLogoffDelegate = new EndOperationDelegate(this.OnEndLogoff);
            }
            if ((this.onLogoffCompletedDelegate == null)) {
                this.onLogoffCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLogoffCompleted);
            }
            base.InvokeAsync(this.onBeginLogoffDelegate, null, this.onEndLogoffDelegate, this.onLogoffCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginCreateModel(CreateModelRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateModel(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginCreateModel(string Model, string Parent, byte[] Definition, Property[] Properties, System.AsyncCallback callback, object asyncState) {
            CreateModelRequest inValue = new CreateModelRequest();
            inValue.Model = Model;
            inValue.Parent = Parent;
            inValue.Definition = Definition;
            inValue.Properties = Properties;
            return ((ReportingService2005Soap)(this)).BeginCreateModel(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CreateModelResponse ReportingService2005Soap.EndCreateModel(System.IAsyncResult result) {
            return base.Channel.EndCreateModel(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private Warning[] EndCreateModel(System.IAsyncResult result) {
            CreateModelResponse retVal = ((ReportingService2005Soap)(this)).EndCreateModel(result);
            return retVal.Warnings;
        }
        
        private System.IAsyncResult OnBeginCreateModel(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Model = ((string)(inValues[0]));
            string Parent = ((string)(inValues[1]));
            byte[] Definition = ((byte[])(inValues[2]));
            Property[] Properties = ((Property[])(inValues[3]));
            return this.BeginCreateModel(Model, Parent, Definition, Properties, callback, asyncState);
        }
        
        private object[] OnEndCreateModel(System.IAsyncResult result) {
            Warning[] retVal = this.EndCreateModel(result);
            return new object[] {
                    retVal};
        }
        
        private void OnCreateModelCompleted(object state) {
            if ((this.CreateModelCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.CreateModelCompleted(this, new CreateModelCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CreateModelAsync(string Model, string Parent, byte[] Definition, Property[] Properties) {
            this.CreateModelAsync(Model, Parent, Definition, Properties, null);
        }
        
        public void CreateModelAsync(string Model, string Parent, byte[] Definition, Property[] Properties, object userState) {
            if ((this.onBeginCreateModelDelegate == null)) {
                this.onBeginCreateModelDelegate = new BeginOperationDelegate(this.OnBeginCreateModel);
            }
            if ((this.onEndCreateModelDelegate == null)) {
                this.onEndCreateModelDelegate = new EndOperationDelegate(this.OnEndCreateModel);
            }
            if ((this.onCreateModelCompletedDelegate == null)) {
                this.onCreateModelCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateModelCompleted);
            }
            base.InvokeAsync(this.onBeginCreateModelDelegate, new object[] {
                        Model,
                        Parent,
                        Definition,
                        Properties}, this.onEndCreateModelDelegate, this.onCreateModelCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginGetModelDefinition(GetModelDefinitionRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetModelDefinition(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetModelDefinition(string Model, System.AsyncCallback callback, object asyncState) {
            GetModelDefinitionRequest inValue = new GetModelDefinitionRequest();
            inValue.Model = Model;
            return ((ReportingService2005Soap)(this)).BeginGetModelDefinition(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetModelDefinitionResponse ReportingService2005Soap.EndGetModelDefinition(System.IAsyncResult result) {
            return base.Channel.EndGetModelDefinition(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private byte[] EndGetModelDefinition(System.IAsyncResult result) {
            GetModelDefinitionResponse retVal = ((ReportingService2005Soap)(this)).EndGetModelDefinition(result);
            return retVal.Definition;
        }
        
        private System.IAsyncResult OnBeginGetModelDefinition(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Model = ((string)(inValues[0]));
            return this.BeginGetModelDefinition(Model, callback, asyncState);
        }
        
        private object[] OnEndGetModelDefinition(System.IAsyncResult result) {
            byte[] retVal = this.EndGetModelDefinition(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetModelDefinitionCompleted(object state) {
            if ((this.GetModelDefinitionCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetModelDefinitionCompleted(this, new GetModelDefinitionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetModelDefinitionAsync(string Model) {
            this.GetModelDefinitionAsync(Model, null);
        }
        
        public void GetModelDefinitionAsync(string Model, object userState) {
            if ((this.onBeginGetModelDefinitionDelegate == null)) {
                this.onBeginGetModelDefinitionDelegate = new BeginOperationDelegate(this.OnBeginGetModelDefinition);
            }
            if ((this.onEndGetModelDefinitionDelegate == null)) {
                this.onEndGetModelDefinitionDelegate = new EndOperationDelegate(this.OnEndGetModelDefinition);
            }
            if ((this.onGetModelDefinitionCompletedDelegate == null)) {
                this.onGetModelDefinitionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetModelDefinitionCompleted);
            }
            base.InvokeAsync(this.onBeginGetModelDefinitionDelegate, new object[] {
                        Model}, this.onEndGetModelDefinitionDelegate, this.onGetModelDefinitionCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginSetModelDefinition(SetModelDefinitionRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetModelDefinition(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginSetModelDefinition(string Model, byte[] Definition, System.AsyncCallback callback, object asyncState) {
            SetModelDefinitionRequest inValue = new SetModelDefinitionRequest();
            inValue.Model = Model;
            inValue.Definition = Definition;
            return ((ReportingService2005Soap)(this)).BeginSetModelDefinition(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetModelDefinitionResponse ReportingService2005Soap.EndSetModelDefinition(System.IAsyncResult result) {
            return base.Channel.EndSetModelDefinition(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private Warning[] EndSetModelDefinition(System.IAsyncResult result) {
            SetModelDefinitionResponse retVal = ((ReportingService2005Soap)(this)).EndSetModelDefinition(result);
            return retVal.Warnings;
        }
        
        private System.IAsyncResult OnBeginSetModelDefinition(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Model = ((string)(inValues[0]));
            byte[] Definition = ((byte[])(inValues[1]));
            return this.BeginSetModelDefinition(Model, Definition, callback, asyncState);
        }
        
        private object[] OnEndSetModelDefinition(System.IAsyncResult result) {
            Warning[] retVal = this.EndSetModelDefinition(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSetModelDefinitionCompleted(object state) {
            if ((this.SetModelDefinitionCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.SetModelDefinitionCompleted(this, new SetModelDefinitionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetModelDefinitionAsync(string Model, byte[] Definition) {
            this.SetModelDefinitionAsync(Model, Definition, null);
        }
        
        public void SetModelDefinitionAsync(string Model, byte[] Definition, object userState) {
            if ((this.onBeginSetModelDefinitionDelegate == null)) {
                this.onBeginSetModelDefinitionDelegate = new BeginOperationDelegate(this.OnBeginSetModelDefinition);
            }
            if ((this.onEndSetModelDefinitionDelegate == null)) {
                this.onEndSetModelDefinitionDelegate = new EndOperationDelegate(this.OnEndSetModelDefinition);
            }
            if ((this.onSetModelDefinitionCompletedDelegate == null)) {
                this.onSetModelDefinitionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetModelDefinitionCompleted);
            }
            base.InvokeAsync(this.onBeginSetModelDefinitionDelegate, new object[] {
                        Model,
                        Definition}, this.onEndSetModelDefinitionDelegate, this.onSetModelDefinitionCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginListModelPerspectives(string Model, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginListModelPerspectives(Model, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ModelCatalogItem[] ReportingService2005Soap.EndListModelPerspectives(System.IAsyncResult result) {
            return base.Channel.EndListModelPerspectives(result);
        }
        
        private System.IAsyncResult OnBeginListModelPerspectives(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Model = ((string)(inValues[0]));
            return ((ReportingService2005Soap)(this)).BeginListModelPerspectives(Model, callback, asyncState);
        }
        
        private object[] OnEndListModelPerspectives(System.IAsyncResult result) {
            ModelCatalogItem[] retVal = ((ReportingService2005Soap)(this)).EndListModelPerspectives(result);
            return new object[] {
                    retVal};
        }
        
        private void OnListModelPerspectivesCompleted(object state) {
            if ((this.ListModelPerspectivesCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.ListModelPerspectivesCompleted(this, new ListModelPerspectivesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ListModelPerspectivesAsync(string Model) {
            this.ListModelPerspectivesAsync(Model, null);
        }
        
        public void ListModelPerspectivesAsync(string Model, object userState) {
            if ((this.onBeginListModelPerspectivesDelegate == null)) {
                this.onBeginListModelPerspectivesDelegate = new BeginOperationDelegate(this.OnBeginListModelPerspectives);
            }
            if ((this.onEndListModelPerspectivesDelegate == null)) {
                this.onEndListModelPerspectivesDelegate = new EndOperationDelegate(this.OnEndListModelPerspectives);
            }
            if ((this.onListModelPerspectivesCompletedDelegate == null)) {
                this.onListModelPerspectivesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListModelPerspectivesCompleted);
            }
            base.InvokeAsync(this.onBeginListModelPerspectivesDelegate, new object[] {
                        Model}, this.onEndListModelPerspectivesDelegate, this.onListModelPerspectivesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginGetUserModel(GetUserModelRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetUserModel(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetUserModel(string Model, string Perspective, System.AsyncCallback callback, object asyncState) {
            GetUserModelRequest inValue = new GetUserModelRequest();
            inValue.Model = Model;
            inValue.Perspective = Perspective;
            return ((ReportingService2005Soap)(this)).BeginGetUserModel(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetUserModelResponse ReportingService2005Soap.EndGetUserModel(System.IAsyncResult result) {
            return base.Channel.EndGetUserModel(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private byte[] EndGetUserModel(System.IAsyncResult result) {
            GetUserModelResponse retVal = ((ReportingService2005Soap)(this)).EndGetUserModel(result);
            return retVal.Definition;
        }
        
        private System.IAsyncResult OnBeginGetUserModel(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Model = ((string)(inValues[0]));
            string Perspective = ((string)(inValues[1]));
            return this.BeginGetUserModel(Model, Perspective, callback, asyncState);
        }
        
        private object[] OnEndGetUserModel(System.IAsyncResult result) {
            byte[] retVal = this.EndGetUserModel(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetUserModelCompleted(object state) {
            if ((this.GetUserModelCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetUserModelCompleted(this, new GetUserModelCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetUserModelAsync(string Model, string Perspective) {
            this.GetUserModelAsync(Model, Perspective, null);
        }
        
        public void GetUserModelAsync(string Model, string Perspective, object userState) {
            if ((this.onBeginGetUserModelDelegate == null)) {
                this.onBeginGetUserModelDelegate = new BeginOperationDelegate(this.OnBeginGetUserModel);
            }
            if ((this.onEndGetUserModelDelegate == null)) {
                this.onEndGetUserModelDelegate = new EndOperationDelegate(this.OnEndGetUserModel);
            }
            if ((this.onGetUserModelCompletedDelegate == null)) {
                this.onGetUserModelCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetUserModelCompleted);
            }
            base.InvokeAsync(this.onBeginGetUserModelDelegate, new object[] {
                        Model,
                        Perspective}, this.onEndGetUserModelDelegate, this.onGetUserModelCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginListModelItemChildren(string Model, string ModelItemID, bool Recursive, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginListModelItemChildren(Model, ModelItemID, Recursive, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ModelItem[] ReportingService2005Soap.EndListModelItemChildren(System.IAsyncResult result) {
            return base.Channel.EndListModelItemChildren(result);
        }
        
        private System.IAsyncResult OnBeginListModelItemChildren(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Model = ((string)(inValues[0]));
            string ModelItemID = ((string)(inValues[1]));
            bool Recursive = ((bool)(inValues[2]));
            return ((ReportingService2005Soap)(this)).BeginListModelItemChildren(Model, ModelItemID, Recursive, callback, asyncState);
        }
        
        private object[] OnEndListModelItemChildren(System.IAsyncResult result) {
            ModelItem[] retVal = ((ReportingService2005Soap)(this)).EndListModelItemChildren(result);
            return new object[] {
                    retVal};
        }
        
        private void OnListModelItemChildrenCompleted(object state) {
            if ((this.ListModelItemChildrenCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.ListModelItemChildrenCompleted(this, new ListModelItemChildrenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ListModelItemChildrenAsync(string Model, string ModelItemID, bool Recursive) {
            this.ListModelItemChildrenAsync(Model, ModelItemID, Recursive, null);
        }
        
        public void ListModelItemChildrenAsync(string Model, string ModelItemID, bool Recursive, object userState) {
            if ((this.onBeginListModelItemChildrenDelegate == null)) {
                this.onBeginListModelItemChildrenDelegate = new BeginOperationDelegate(this.OnBeginListModelItemChildren);
            }
            if ((this.onEndListModelItemChildrenDelegate == null)) {
                this.onEndListModelItemChildrenDelegate = new EndOperationDelegate(this.OnEndListModelItemChildren);
            }
            if ((this.onListModelItemChildrenCompletedDelegate == null)) {
                this.onListModelItemChildrenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListModelItemChildrenCompleted);
            }
            base.InvokeAsync(this.onBeginListModelItemChildrenDelegate, new object[] {
                        Model,
                        ModelItemID,
                        Recursive}, this.onEndListModelItemChildrenDelegate, this.onListModelItemChildrenCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginGetModelItemPermissions(string Model, string ModelItemID, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetModelItemPermissions(Model, ModelItemID, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        string[] ReportingService2005Soap.EndGetModelItemPermissions(System.IAsyncResult result) {
            return base.Channel.EndGetModelItemPermissions(result);
        }
        
        private System.IAsyncResult OnBeginGetModelItemPermissions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Model = ((string)(inValues[0]));
            string ModelItemID = ((string)(inValues[1]));
            return ((ReportingService2005Soap)(this)).BeginGetModelItemPermissions(Model, ModelItemID, callback, asyncState);
        }
        
        private object[] OnEndGetModelItemPermissions(System.IAsyncResult result) {
            string[] retVal = ((ReportingService2005Soap)(this)).EndGetModelItemPermissions(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetModelItemPermissionsCompleted(object state) {
            if ((this.GetModelItemPermissionsCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetModelItemPermissionsCompleted(this, new GetModelItemPermissionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetModelItemPermissionsAsync(string Model, string ModelItemID) {
            this.GetModelItemPermissionsAsync(Model, ModelItemID, null);
        }
        
        public void GetModelItemPermissionsAsync(string Model, string ModelItemID, object userState) {
            if ((this.onBeginGetModelItemPermissionsDelegate == null)) {
                this.onBeginGetModelItemPermissionsDelegate = new BeginOperationDelegate(this.OnBeginGetModelItemPermissions);
            }
            if ((this.onEndGetModelItemPermissionsDelegate == null)) {
                this.onEndGetModelItemPermissionsDelegate = new EndOperationDelegate(this.OnEndGetModelItemPermissions);
            }
            if ((this.onGetModelItemPermissionsCompletedDelegate == null)) {
                this.onGetModelItemPermissionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetModelItemPermissionsCompleted);
            }
            base.InvokeAsync(this.onBeginGetModelItemPermissionsDelegate, new object[] {
                        Model,
                        ModelItemID}, this.onEndGetModelItemPermissionsDelegate, this.onGetModelItemPermissionsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginGetModelItemPolicies(string Model, string ModelItemID, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetModelItemPolicies(Model, ModelItemID, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Policy[] ReportingService2005Soap.EndGetModelItemPolicies(out bool InheritParent, System.IAsyncResult result) {
            return base.Channel.EndGetModelItemPolicies(out InheritParent, result);
        }
        
        private System.IAsyncResult OnBeginGetModelItemPolicies(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Model = ((string)(inValues[0]));
            string ModelItemID = ((string)(inValues[1]));
            return ((ReportingService2005Soap)(this)).BeginGetModelItemPolicies(Model, ModelItemID, callback, asyncState);
        }
        
        private object[] OnEndGetModelItemPolicies(System.IAsyncResult result) {
            bool InheritParent = base.GetDefaultValueForInitialization<bool>();
            Policy[] retVal = ((ReportingService2005Soap)(this)).EndGetModelItemPolicies(out InheritParent, result);
            return new object[] {
                    InheritParent,
                    retVal};
        }
        
        private void OnGetModelItemPoliciesCompleted(object state) {
            if ((this.GetModelItemPoliciesCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetModelItemPoliciesCompleted(this, new GetModelItemPoliciesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetModelItemPoliciesAsync(string Model, string ModelItemID) {
            this.GetModelItemPoliciesAsync(Model, ModelItemID, null);
        }
        
        public void GetModelItemPoliciesAsync(string Model, string ModelItemID, object userState) {
            if ((this.onBeginGetModelItemPoliciesDelegate == null)) {
                this.onBeginGetModelItemPoliciesDelegate = new BeginOperationDelegate(this.OnBeginGetModelItemPolicies);
            }
            if ((this.onEndGetModelItemPoliciesDelegate == null)) {
                this.onEndGetModelItemPoliciesDelegate = new EndOperationDelegate(this.OnEndGetModelItemPolicies);
            }
            if ((this.onGetModelItemPoliciesCompletedDelegate == null)) {
                this.onGetModelItemPoliciesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetModelItemPoliciesCompleted);
            }
            base.InvokeAsync(this.onBeginGetModelItemPoliciesDelegate, new object[] {
                        Model,
                        ModelItemID}, this.onEndGetModelItemPoliciesDelegate, this.onGetModelItemPoliciesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginSetModelItemPolicies(string Model, string ModelItemID, Policy[] Policies, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetModelItemPolicies(Model, ModelItemID, Policies, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void ReportingService2005Soap.EndSetModelItemPolicies(System.IAsyncResult result) {
            base.Channel.EndSetModelItemPolicies(result);
        }
        
        private System.IAsyncResult OnBeginSetModelItemPolicies(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Model = ((string)(inValues[0]));
            string ModelItemID = ((string)(inValues[1]));
            Policy[] Policies = ((Policy[])(inValues[2]));
            return ((ReportingService2005Soap)(this)).BeginSetModelItemPolicies(Model, ModelItemID, Policies, callback, asyncState);
        }
        
        private object[] OnEndSetModelItemPolicies(System.IAsyncResult result) {
            ((ReportingService2005Soap)(this)).EndSetModelItemPolicies(result);
            return null;
        }
        
        private void OnSetModelItemPoliciesCompleted(object state) {
            if ((this.SetModelItemPoliciesCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.SetModelItemPoliciesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetModelItemPoliciesAsync(string Model, string ModelItemID, Policy[] Policies) {
            this.SetModelItemPoliciesAsync(Model, ModelItemID, Policies, null);
        }
    }
}
