namespace C1.LightSwitch.PdfViewer.ReportingService {
    
    public partial class ReportingService2005SoapClient : System.ServiceModel.ClientBase<ReportingService2005Soap>, ReportingService2005Soap {
        
        public void GetSystemPropertiesAsync(Property[] Properties) {
            this.GetSystemPropertiesAsync(Properties, null);
        }
        
        public void GetSystemPropertiesAsync(Property[] Properties, object userState) {
            if ((this.onBeginGetSystemPropertiesDelegate == null)) {
                this.onBeginGetSystemPropertiesDelegate = new BeginOperationDelegate(this.OnBeginGetSystemProperties);
            }
            if ((this.onEndGetSystemPropertiesDelegate == null)) {
                this.onEndGetSystemPropertiesDelegate = new EndOperationDelegate(this.OnEndGetSystemProperties);
            }
            if ((this.onGetSystemPropertiesCompletedDelegate == null)) {
                this.onGetSystemPropertiesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetSystemPropertiesCompleted);
            }
            base.InvokeAsync(this.onBeginGetSystemPropertiesDelegate, new object[] {
                        Properties}, this.onEndGetSystemPropertiesDelegate, this.onGetSystemPropertiesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginSetSystemProperties(Property[] Properties, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetSystemProperties(Properties, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void ReportingService2005Soap.EndSetSystemProperties(System.IAsyncResult result) {
            base.Channel.EndSetSystemProperties(result);
        }
        
        private System.IAsyncResult OnBeginSetSystemProperties(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Property[] Properties = ((Property[])(inValues[0]));
            return ((ReportingService2005Soap)(this)).BeginSetSystemProperties(Properties, callback, asyncState);
        }
        
        private object[] OnEndSetSystemProperties(System.IAsyncResult result) {
            ((ReportingService2005Soap)(this)).EndSetSystemProperties(result);
            return null;
        }
        
        private void OnSetSystemPropertiesCompleted(object state) {
            if ((this.ea != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.ea(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetSystemPropertiesAsync(Property[] Properties) {
            this.SetSystemPropertiesAsync(Properties, null);
        }
        
        public void SetSystemPropertiesAsync(Property[] Properties, object userState) {
            if ((this.onBeginSetSystemPropertiesDelegate == null)) {
                this.onBeginSetSystemPropertiesDelegate = new BeginOperationDelegate(this.OnBeginSetSystemProperties);
            }
            if ((this.onEndSetSystemPropertiesDelegate == null)) {
                this.onEndSetSystemPropertiesDelegate = new EndOperationDelegate(this.OnEndSetSystemProperties);
            }
            if ((this.onSetSystemPropertiesCompletedDelegate == null)) {
                this.onSetSystemPropertiesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetSystemPropertiesCompleted);
            }
            base.InvokeAsync(this.onBeginSetSystemPropertiesDelegate, new object[] {
                        Properties}, this.onEndSetSystemPropertiesDelegate, this.onSetSystemPropertiesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginDeleteItem(string Item, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteItem(Item, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void ReportingService2005Soap.EndDeleteItem(System.IAsyncResult result) {
            base.Channel.EndDeleteItem(result);
        }
        
        private System.IAsyncResult OnBeginDeleteItem(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Item = ((string)(inValues[0]));
            return ((ReportingService2005Soap)(this)).BeginDeleteItem(Item, callback, asyncState);
        }
        
        private object[] OnEndDeleteItem(System.IAsyncResult result) {
            ((ReportingService2005Soap)(this)).EndDeleteItem(result);
            return null;
        }
        
        private void OnDeleteItemCompleted(object state) {
            if ((this.eb != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.eb(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void DeleteItemAsync(string Item) {
            this.DeleteItemAsync(Item, null);
        }
        
        public void DeleteItemAsync(string Item, object userState) {
            if ((this.onBeginDeleteItemDelegate == null)) {
                this.onBeginDeleteItemDelegate = new BeginOperationDelegate(this.OnBeginDeleteItem);
            }
            if ((this.onEndDeleteItemDelegate == null)) {
                this.onEndDeleteItemDelegate = new EndOperationDelegate(this.OnEndDeleteItem);
            }
            if ((this.onDeleteItemCompletedDelegate == null)) {
                this.onDeleteItemCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteItemCompleted);
            }
            base.InvokeAsync(this.onBeginDeleteItemDelegate, new object[] {
                        Item}, this.onEndDeleteItemDelegate, this.onDeleteItemCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginMoveItem(string Item, string Target, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginMoveItem(Item, Target, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void ReportingService2005Soap.EndMoveItem(System.IAsyncResult result) {
            base.Channel.EndMoveItem(result);
        }
        
        private System.IAsyncResult OnBeginMoveItem(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Item = ((string)(inValues[0]));
            string Target = ((string)(inValues[1]));
            return ((ReportingService2005Soap)(this)).BeginMoveItem(Item, Target, callback, asyncState);
        }
        
        private object[] OnEndMoveItem(System.IAsyncResult result) {
            ((ReportingService2005Soap)(this)).EndMoveItem(result);
            return null;
        }
        
        private void OnMoveItemCompleted(object state) {
            if ((this.ec != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.ec(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void MoveItemAsync(string Item, string Target) {
            this.MoveItemAsync(Item, Target, null);
        }
        
        public void MoveItemAsync(string Item, string Target, object userState) {
            if ((this.onBeginMoveItemDelegate == null)) {
                this.onBeginMoveItemDelegate = new BeginOperationDelegate(this.OnBeginMoveItem);
            }
            if ((this.onEndMoveItemDelegate == null)) {
                this.onEndMoveItemDelegate = new EndOperationDelegate(this.OnEndMoveItem);
            }
            if ((this.onMoveItemCompletedDelegate == null)) {
                this.onMoveItemCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnMoveItemCompleted);
            }
            base.InvokeAsync(this.onBeginMoveItemDelegate, new object[] {
                        Item,
                        Target}, this.onEndMoveItemDelegate, this.onMoveItemCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginListChildren(string Item, bool Recursive, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginListChildren(Item, Recursive, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CatalogItem[] ReportingService2005Soap.EndListChildren(System.IAsyncResult result) {
            return base.Channel.EndListChildren(result);
        }
        
        private System.IAsyncResult OnBeginListChildren(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Item = ((string)(inValues[0]));
            bool Recursive = ((bool)(inValues[1]));
            return ((ReportingService2005Soap)(this)).BeginListChildren(Item, Recursive, callback, asyncState);
        }
        
        private object[] OnEndListChildren(System.IAsyncResult result) {
            CatalogItem[] retVal = ((ReportingService2005Soap)(this)).EndListChildren(result);
            return new object[] {
                    retVal};
        }
        
        private void OnListChildrenCompleted(object state) {
            if ((this.ed != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.ed(this, new ListChildrenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ListChildrenAsync(string Item, bool Recursive) {
            this.ListChildrenAsync(Item, Recursive, null);
        }
        
        public void ListChildrenAsync(string Item, bool Recursive, object userState) {
            if ((this.onBeginListChildrenDelegate == null)) {
                this.onBeginListChildrenDelegate = new BeginOperationDelegate(this.OnBeginListChildren);
            }
            if ((this.onEndListChildrenDelegate == null)) {
                this.onEndListChildrenDelegate = new EndOperationDelegate(this.OnEndListChildren);
            }
            if ((this.onListChildrenCompletedDelegate == null)) {
                this.onListChildrenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListChildrenCompleted);
            }
            base.InvokeAsync(this.onBeginListChildrenDelegate, new object[] {
                        Item,
                        Recursive}, this.onEndListChildrenDelegate, this.onListChildrenCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginListDependentItems(string Item, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginListDependentItems(Item, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CatalogItem[] ReportingService2005Soap.EndListDependentItems(System.IAsyncResult result) {
            return base.Channel.EndListDependentItems(result);
        }
        
        private System.IAsyncResult OnBeginListDependentItems(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Item = ((string)(inValues[0]));
            return ((ReportingService2005Soap)(this)).BeginListDependentItems(Item, callback, asyncState);
        }
        
        private object[] OnEndListDependentItems(System.IAsyncResult result) {
            CatalogItem[] retVal = ((ReportingService2005Soap)(this)).EndListDependentItems(result);
            return new object[] {
                    retVal};
        }
        
        private void OnListDependentItemsCompleted(object state) {
            if ((this.ee != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.ee(this, new ListDependentItemsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ListDependentItemsAsync(string Item) {
            this.ListDependentItemsAsync(Item, null);
        }
        
        public void ListDependentItemsAsync(string Item, object userState) {
            if ((this.onBeginListDependentItemsDelegate == null)) {
                this.onBeginListDependentItemsDelegate = new BeginOperationDelegate(this.OnBeginListDependentItems);
            }
            if ((this.onEndListDependentItemsDelegate == null)) {
                this.onEndListDependentItemsDelegate = new EndOperationDelegate(this.OnEndListDependentItems);
            }
            if ((this.onListDependentItemsCompletedDelegate == null)) {
                this.onListDependentItemsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListDependentItemsCompleted);
            }
            base.InvokeAsync(this.onBeginListDependentItemsDelegate, new object[] {
                        Item}, this.onEndListDependentItemsDelegate, this.onListDependentItemsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginGetProperties(string Item, Property[] Properties, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetProperties(Item, Properties, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Property[] ReportingService2005Soap.EndGetProperties(System.IAsyncResult result) {
            return base.Channel.EndGetProperties(result);
        }
        
        private System.IAsyncResult OnBeginGetProperties(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Item = ((string)(inValues[0]));
            Property[] Properties = ((Property[])(inValues[1]));
            return ((ReportingService2005Soap)(this)).BeginGetProperties(Item, Properties, callback, asyncState);
        }
        
        private object[] OnEndGetProperties(System.IAsyncResult result) {
            Property[] retVal = ((ReportingService2005Soap)(this)).EndGetProperties(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetPropertiesCompleted(object state) {
            if ((this.ef != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.ef(this, new GetPropertiesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetPropertiesAsync(string Item, Property[] Properties) {
            this.GetPropertiesAsync(Item, Properties, null);
        }
        
        public void GetPropertiesAsync(string Item, Property[] Properties, object userState) {
            if ((this.onBeginGetPropertiesDelegate == null)) {
                this.onBeginGetPropertiesDelegate = new BeginOperationDelegate(this.OnBeginGetProperties);
            }
            if ((this.onEndGetPropertiesDelegate == null)) {
                this.onEndGetPropertiesDelegate = new EndOperationDelegate(this.OnEndGetProperties);
            }
            if ((this.onGetPropertiesCompletedDelegate == null)) {
                this.onGetPropertiesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetPropertiesCompleted);
            }
            base.InvokeAsync(this.onBeginGetPropertiesDelegate, new object[] {
                        Item,
                        Properties}, this.onEndGetPropertiesDelegate, this.onGetPropertiesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginSetProperties(string Item, Property[] Properties, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetProperties(Item, Properties, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void ReportingService2005Soap.EndSetProperties(System.IAsyncResult result) {
            base.Channel.EndSetProperties(result);
        }
        
        private System.IAsyncResult OnBeginSetProperties(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Item = ((string)(inValues[0]));
            Property[] Properties = ((Property[])(inValues[1]));
            return ((ReportingService2005Soap)(this)).BeginSetProperties(Item, Properties, callback, asyncState);
        }
        
        private object[] OnEndSetProperties(System.IAsyncResult result) {
            ((ReportingService2005Soap)(this)).EndSetProperties(result);
            return null;
        }
        
        private void OnSetPropertiesCompleted(object state) {
            if ((this.eg != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.eg(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetPropertiesAsync(string Item, Property[] Properties) {
            this.SetPropertiesAsync(Item, Properties, null);
        }
        
        public void SetPropertiesAsync(string Item, Property[] Properties, object userState) {
            if ((this.onBeginSetPropertiesDelegate == null)) {
                this.onBeginSetPropertiesDelegate = new BeginOperationDelegate(this.OnBeginSetProperties);
            }
            if ((this.onEndSetPropertiesDelegate == null)) {
                this.onEndSetPropertiesDelegate = new EndOperationDelegate(this.OnEndSetProperties);
            }
            if ((this.onSetPropertiesCompletedDelegate == null)) {
                this.onSetPropertiesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetPropertiesCompleted);
            }
            base.InvokeAsync(this.onBeginSetPropertiesDelegate, new object[] {
                        Item,
                        Properties}, this.onEndSetPropertiesDelegate, this.onSetPropertiesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginGetItemType(string Item, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetItemType(Item, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ItemTypeEnum ReportingService2005Soap.EndGetItemType(System.IAsyncResult result) {
            return base.Channel.EndGetItemType(result);
        }
        
        private System.IAsyncResult OnBeginGetItemType(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Item = ((string)(inValues[0]));
            return ((ReportingService2005Soap)(this)).BeginGetItemType(Item, callback, asyncState);
        }
        
        private object[] OnEndGetItemType(System.IAsyncResult result) {
            ItemTypeEnum retVal = ((ReportingService2005Soap)(this)).EndGetItemType(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetItemTypeCompleted(object state) {
            if ((this.eh != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.eh(this, new GetItemTypeCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetItemTypeAsync(string Item) {
            this.GetItemTypeAsync(Item, null);
        }
        
        public void GetItemTypeAsync(string Item, object userState) {
            if ((this.onBeginGetItemTypeDelegate == null)) {
                this.onBeginGetItemTypeDelegate = new BeginOperationDelegate(this.OnBeginGetItemType);
            }
            if ((this.onEndGetItemTypeDelegate == null)) {
                this.onEndGetItemTypeDelegate = new EndOperationDelegate(this.OnEndGetItemType);
            }
            if ((this.onGetItemTypeCompletedDelegate == null)) {
                this.onGetItemTypeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetItemTypeCompleted);
            }
            base.InvokeAsync(this.onBeginGetItemTypeDelegate, new object[] {
                        Item}, this.onEndGetItemTypeDelegate, this.onGetItemTypeCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginCreateFolder(string Folder, string Parent, Property[] Properties, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateFolder(Folder, Parent, Properties, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void ReportingService2005Soap.EndCreateFolder(System.IAsyncResult result) {
            base.Channel.EndCreateFolder(result);
        }
        
        private System.IAsyncResult OnBeginCreateFolder(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Folder = ((string)(inValues[0]));
            string Parent = ((string)(inValues[1]));
            Property[] Properties = ((Property[])(inValues[2]));
            return ((ReportingService2005Soap)(this)).BeginCreateFolder(Folder, Parent, Properties, callback, asyncState);
        }
        
        private object[] OnEndCreateFolder(System.IAsyncResult result) {
            ((ReportingService2005Soap)(this)).EndCreateFolder(result);
            return null;
        }
        
        private void OnCreateFolderCompleted(object state) {
            if ((this.ei != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.ei(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CreateFolderAsync(string Folder, string Parent, Property[] Properties) {
            this.CreateFolderAsync(Folder, Parent, Properties, null);
        }
        
        public void CreateFolderAsync(string Folder, string Parent, Property[] Properties, object userState) {
            if ((this.onBeginCreateFolderDelegate == null)) {
                this.onBeginCreateFolderDelegate = new BeginOperationDelegate(this.OnBeginCreateFolder);
            }
            if ((this.onEndCreateFolderDelegate == null)) {
                this.onEndCreateFolderDelegate = new EndOperationDelegate(this.OnEndCreateFolder);
            }
            if ((this.onCreateFolderCompletedDelegate == null)) {
                this.onCreateFolderCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateFolderCompleted);
            }
            base.InvokeAsync(this.onBeginCreateFolderDelegate, new object[] {
                        Folder,
                        Parent,
                        Properties}, this.onEndCreateFolderDelegate, this.onCreateFolderCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginCreateReport(CreateReportRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateReport(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginCreateReport(string Report, string Parent, bool Overwrite, byte[] Definition, Property[] Properties, System.AsyncCallback callback, object asyncState) {
            CreateReportRequest inValue = new CreateReportRequest();
            inValue.Report = Report;
            inValue.Parent = Parent;
            inValue.Overwrite = Overwrite;
            inValue.Definition = Definition;
            inValue.Properties = Properties;
            return ((ReportingService2005Soap)(this)).BeginCreateReport(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CreateReportResponse ReportingService2005Soap.EndCreateReport(System.IAsyncResult result) {
            return base.Channel.EndCreateReport(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private Warning[] EndCreateReport(System.IAsyncResult result) {
            CreateReportResponse retVal = ((ReportingService2005Soap)(this)).EndCreateReport(result);
            return retVal.Warnings;
        }
        
        private System.IAsyncResult OnBeginCreateReport(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Report = ((string)(inValues[0]));
            string Parent = ((string)(inValues[1]));
            bool Overwrite = ((bool)(inValues[2]));
            byte[] Definition = ((byte[])(inValues[3]));
            Property[] Properties = ((Property[])(inValues[4]));
            return this.BeginCreateReport(Report, Parent, Overwrite, Definition, Properties, callback, asyncState);
        }
        
        private object[] OnEndCreateReport(System.IAsyncResult result) {
            Warning[] retVal = this.EndCreateReport(result);
            return new object[] {
                    retVal};
        }
        
        private void OnCreateReportCompleted(object state) {
            if ((this.ej != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.ej(this, new CreateReportCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CreateReportAsync(string Report, string Parent, bool Overwrite, byte[] Definition, Property[] Properties) {
            this.CreateReportAsync(Report, Parent, Overwrite, Definition, Properties, null);
        }
        
        public void CreateReportAsync(string Report, string Parent, bool Overwrite, byte[] Definition, Property[] Properties, object userState) {
            if ((this.onBeginCreateReportDelegate == null)) {
                this.onBeginCreateReportDelegate = new BeginOperationDelegate(this.OnBeginCreateReport);
            }
            if ((this.onEndCreateReportDelegate == null)) {
                this.onEndCreateReportDelegate = new EndOperationDelegate(this.OnEndCreateReport);
            }
            if ((this.onCreateReportCompletedDelegate == null)) {
                this.onCreateReportCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateReportCompleted);
            }
            base.InvokeAsync(this.onBeginCreateReportDelegate, new object[] {
                        Report,
                        Parent,
                        Overwrite,
                        Definition,
                        Properties}, this.onEndCreateReportDelegate, this.onCreateReportCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginGetReportDefinition(GetReportDefinitionRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetReportDefinition(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetReportDefinition(string Report, System.AsyncCallback callback, object asyncState) {
            GetReportDefinitionRequest inValue = new GetReportDefinitionRequest();
            inValue.Report = Report;
            return ((ReportingService2005Soap)(this)).BeginGetReportDefinition(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetReportDefinitionResponse ReportingService2005Soap.EndGetReportDefinition(System.IAsyncResult result) {
            return base.Channel.EndGetReportDefinition(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private byte[] EndGetReportDefinition(System.IAsyncResult result) {
            GetReportDefinitionResponse retVal = ((ReportingService2005Soap)(this)).EndGetReportDefinition(result);
            return retVal.Definition;
        }
        
        private System.IAsyncResult OnBeginGetReportDefinition(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Report = ((string)(inValues[0]));
            return this.BeginGetReportDefinition(Report, callback, asyncState);
        }
        
        private object[] OnEndGetReportDefinition(System.IAsyncResult result) {
            byte[] retVal = this.EndGetReportDefinition(result);
            return new object[] {
                    retVal};
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlRootAttribute("CreateReportResponse", Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservice", IsNullable=false)]
    public partial class CreateReportResponse {
        
        private Warning[] warningsField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Warnings")]
        public Warning[] Warnings {
            get {
                return this.warningsField;
            }
            set {
                this.warningsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlRootAttribute("CreateReportRequest", Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservice", IsNullable=false)]
    public partial class CreateReportRequest {
        
        private string reportField;
        
        private string parentField;
        
        private bool overwriteField;
        
        private byte[] definitionField;
        
        private Property[] propertiesField;
        
        /// <remarks/>
        public string Report {
            get {
                return this.reportField;
            }
            set {
                this.reportField = value;
            }
        }
        
        /// <remarks/>
        public string Parent {
            get {
                return this.parentField;
            }
            set {
                this.parentField = value;
            }
        }
        
        /// <remarks/>
        public bool Overwrite {
            get {
                return this.overwriteField;
            }
            set {
                this.overwriteField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] Definition {
            get {
                return this.definitionField;
            }
            set {
                this.definitionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute()]
        [System.Xml.Serialization.XmlArrayItemAttribute("Property", IsNullable=false)]
        public Property[] Properties {
            get {
                return this.propertiesField;
            }
            set {
                this.propertiesField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute()]
    public partial class CreateReportCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal CreateReportCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public Warning[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((Warning[])(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlRootAttribute("GetReportDefinitionResponse", Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservice", IsNullable=false)]
    public partial class GetReportDefinitionResponse {
        
        private byte[] definitionField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] Definition {
            get {
                return this.definitionField;
            }
            set {
                this.definitionField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlRootAttribute("GetReportDefinitionRequest", Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservice", IsNullable=false)]
    public partial class GetReportDefinitionRequest {
        
        private string reportField;
        
        /// <remarks/>
        public string Report {
            get {
                return this.reportField;
            }
            set {
                this.reportField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute()]
    public partial class GetReportDefinitionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetReportDefinitionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public byte[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute()]
    public partial class GetItemTypeCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetItemTypeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public ItemTypeEnum Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ItemTypeEnum)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute()]
    public partial class GetPropertiesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetPropertiesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public Property[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((Property[])(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservice")]
    public enum ItemTypeEnum {
        
        /// <remarks/>
        Unknown,
        
        /// <remarks/>
        Resource,
        
        /// <remarks/>
        Folder,
        
        /// <remarks/>
        Report,
        
        /// <remarks/>
        DataSource,
        
        /// <remarks/>
        LinkedReport,
        
        /// <remarks/>
        DataSet,
        
        /// <remarks/>
        Component,
        
        /// <remarks/>
        Key,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute()]
    public partial class ListDependentItemsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal ListDependentItemsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public CatalogItem[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((CatalogItem[])(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute()]
    public partial class ListChildrenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal ListChildrenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public CatalogItem[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((CatalogItem[])(this.results[0]));
            }
        }
    }
}
