/*
 * Exposes role and policy operations of the ReportingService2005Soap contract, plus opening and
 * closing the channel, as event-based asynchronous calls on a WCF ClientBase proxy. Every
 * operation follows the same path. A public XAsync method packs its arguments into an object array
 * and passes three cached delegates to ClientBase.InvokeAsync. The begin delegate unpacks that
 * array by position and calls the explicit Begin interface member, which forwards to base.Channel.
 * The end delegate calls End and repacks any results into an object array, and the completed
 * callback wraps them in event args and raises the matching event. The delegate fields are filled
 * lazily on first use and reused afterwards, and each XAsync array must stay in the same order as
 * the indices its OnBeginX partner reads.
 */
namespace C1.LightSwitch.PdfViewer.ReportingService {
    using System;
    
    
    public partial class ReportingService2005SoapClient : System.ServiceModel.ClientBase<ReportingService2005Soap>, ReportingService2005Soap {
        
        /// <summary>
        /// Explicit interface member, hidden from ordinary IntelliSense by the Advanced attribute.
        /// It completes a ListRoles call by handing the IAsyncResult to the channel and returns the
        /// channel's Role array as it comes back.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Role[] ReportingService2005Soap.EndListRoles(System.IAsyncResult result) {
            return base.Channel.EndListRoles(result);
        }
        
        /// <summary>
        /// Begin delegate for ListRoles. inValues is the one-element array built in ListRolesAsync,
        /// so index 0 holds the SecurityScopeEnum. The call goes through a cast to the interface
        /// because explicit members cannot be called on this directly.
        /// </summary>
        private System.IAsyncResult OnBeginListRoles(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SecurityScopeEnum SecurityScope = ((SecurityScopeEnum)(inValues[0]));
            return ((ReportingService2005Soap)(this)).BeginListRoles(SecurityScope, callback, asyncState);
        }
        
        /// <summary>
        /// End delegate for ListRoles. The Role array becomes the single element of the results
        /// array, so OnListRolesCompleted passes it on as e.Results[0].
        /// </summary>
        private object[] OnEndListRoles(System.IAsyncResult result) {
            Role[] retVal = ((ReportingService2005Soap)(this)).EndListRoles(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Runs as the SendOrPostCallback that InvokeAsync posts once the call has finished, and
        /// state is always its InvokeAsyncCompletedEventArgs. With no subscriber to
        /// listRolesCompleted, the outcome, including any error, is dropped without notice.
        /// Otherwise results, error, cancelled flag and userState go unchanged into
        /// ListRolesCompletedEventArgs.
        /// </summary>
        private void OnListRolesCompleted(object state) {
            if ((this.listRolesCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.listRolesCompleted(this, new ListRolesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Passes a null userState. Handlers of overlapping ListRoles calls then cannot tell the
        /// calls apart by state.
        /// </summary>
        public void ListRolesAsync(SecurityScopeEnum SecurityScope) {
            this.ListRolesAsync(SecurityScope, null);
        }
        
        /// <summary>
        /// Each of the three delegates is built only while its field is still null, so repeated
        /// calls reuse the same instances. InvokeAsync returns at once; an exception raised by End
        /// reaches subscribers as e.Error rather than being thrown from here.
        /// </summary>
        public void ListRolesAsync(SecurityScopeEnum SecurityScope, object userState) {
            if ((this.onBeginListRolesDelegate == null)) {
                this.onBeginListRolesDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginListRoles);
            }
            if ((this.onEndListRolesDelegate == null)) {
                this.onEndListRolesDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate(this.OnEndListRoles);
            }
            if ((this.onListRolesCompletedDelegate == null)) {
                this.onListRolesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListRolesCompleted);
            }
            // This array is exactly the inValues that OnBeginListRoles reads: SecurityScope at
            // index 0.
            base.InvokeAsync(this.onBeginListRolesDelegate, new object[] {
                        SecurityScope}, this.onEndListRolesDelegate, this.onListRolesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards the role name, description and Task array to the channel, along with the
        /// callback and state that InvokeAsync supplied.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginCreateRole(string Name, string Description, Task[] Tasks, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateRole(Name, Description, Tasks, callback, asyncState);
        }
        
        /// <summary>
        /// CreateRole returns nothing, so the only outcome of this End is whether the channel call
        /// throws.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void ReportingService2005Soap.EndCreateRole(System.IAsyncResult result) {
            base.Channel.EndCreateRole(result);
        }
        
        /// <summary>
        /// Reads Name at index 0, Description at 1 and Tasks at 2, the order CreateRoleAsync
        /// builds. Both of the first two are strings, so swapping them in either place fails no
        /// cast but quietly sends the description as the role name.
        /// </summary>
        private System.IAsyncResult OnBeginCreateRole(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Name = ((string)(inValues[0]));
            string Description = ((string)(inValues[1]));
            Task[] Tasks = ((Task[])(inValues[2]));
            return ((ReportingService2005Soap)(this)).BeginCreateRole(Name, Description, Tasks, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null because CreateRole has no results. OnCreateRoleCompleted therefore never
        /// reads e.Results.
        /// </summary>
        private object[] OnEndCreateRole(System.IAsyncResult result) {
            ((ReportingService2005Soap)(this)).EndCreateRole(result);
            return null;
        }
        
        /// <summary>
        /// Uses a plain AsyncCompletedEventArgs because there is no result to expose. Subscribers
        /// learn only the error, the cancellation flag and their userState.
        /// </summary>
        private void OnCreateRoleCompleted(object state) {
            if ((this.createRoleCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.createRoleCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload with a null userState; the work is done by the four-argument form.
        /// </summary>
        public void CreateRoleAsync(string Name, string Description, Task[] Tasks) {
            this.CreateRoleAsync(Name, Description, Tasks, null);
        }
        
        /// <summary>
        /// Same lazy caching of the begin, end and completed delegates as in the other XAsync
        /// methods, then one InvokeAsync call.
        /// </summary>
        public void CreateRoleAsync(string Name, string Description, Task[] Tasks, object userState) {
            if ((this.onBeginCreateRoleDelegate == null)) {
                this.onBeginCreateRoleDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginCreateRole);
            }
            if ((this.onEndCreateRoleDelegate == null)) {
                this.onEndCreateRoleDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate(this.OnEndCreateRole);
            }
            if ((this.onCreateRoleCompletedDelegate == null)) {
                this.onCreateRoleCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateRoleCompleted);
            }
            // The order Name, Description, Tasks matches indices 0, 1 and 2 in OnBeginCreateRole.
            base.InvokeAsync(this.onBeginCreateRoleDelegate, new object[] {
                        Name,
                        Description,
                        Tasks}, this.onEndCreateRoleDelegate, this.onCreateRoleCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards the role name to the channel to start DeleteRole.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginDeleteRole(string Name, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteRole(Name, callback, asyncState);
        }
        
        /// <summary>
        /// Completes DeleteRole. It has no return value, so success means End returned without
        /// throwing.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void ReportingService2005Soap.EndDeleteRole(System.IAsyncResult result) {
            base.Channel.EndDeleteRole(result);
        }
        
        /// <summary>
        /// The only input is the role name at index 0, placed there by DeleteRoleAsync.
        /// </summary>
        private System.IAsyncResult OnBeginDeleteRole(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Name = ((string)(inValues[0]));
            return ((ReportingService2005Soap)(this)).BeginDeleteRole(Name, callback, asyncState);
        }
        
        /// <summary>
        /// Null results, since DeleteRole has no return or out values.
        /// </summary>
        private object[] OnEndDeleteRole(System.IAsyncResult result) {
            ((ReportingService2005Soap)(this)).EndDeleteRole(result);
            return null;
        }
        
        /// <summary>
        /// With no subscriber to deleteRoleCompleted, a failed delete goes unreported; otherwise
        /// the error and cancellation state are passed through.
        /// </summary>
        private void OnDeleteRoleCompleted(object state) {
            if ((this.deleteRoleCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.deleteRoleCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload that supplies a null userState.
        /// </summary>
        public void DeleteRoleAsync(string Name) {
            this.DeleteRoleAsync(Name, null);
        }
        
        /// <summary>
        /// Delegates are created once, on first use, and stored for later DeleteRole calls.
        /// </summary>
        public void DeleteRoleAsync(string Name, object userState) {
            if ((this.onBeginDeleteRoleDelegate == null)) {
                this.onBeginDeleteRoleDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginDeleteRole);
            }
            if ((this.onEndDeleteRoleDelegate == null)) {
                this.onEndDeleteRoleDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate(this.OnEndDeleteRole);
            }
            if ((this.onDeleteRoleCompletedDelegate == null)) {
                this.onDeleteRoleCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteRoleCompleted);
            }
            // A single-element array with Name at index 0, as OnBeginDeleteRole expects.
            base.InvokeAsync(this.onBeginDeleteRoleDelegate, new object[] {
                        Name}, this.onEndDeleteRoleDelegate, this.onDeleteRoleCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Starts GetRoleProperties for the named role on the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginGetRoleProperties(string Name, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetRoleProperties(Name, callback, asyncState);
        }
        
        /// <summary>
        /// The role's description comes back through the out parameter and its Task array as the
        /// return value, both from this one End call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Task[] ReportingService2005Soap.EndGetRoleProperties(out string Description, System.IAsyncResult result) {
            return base.Channel.EndGetRoleProperties(out Description, result);
        }
        
        /// <summary>
        /// Reads the role name from index 0 of the array built by GetRolePropertiesAsync.
        /// </summary>
        private System.IAsyncResult OnBeginGetRoleProperties(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Name = ((string)(inValues[0]));
            return ((ReportingService2005Soap)(this)).BeginGetRoleProperties(Name, callback, asyncState);
        }
        
        /// <summary>
        /// Before End runs, Description is set to default(string), which is null, by
        /// GetDefaultValueForInitialization; End then overwrites it through the out parameter. The
        /// results array puts Description at index 0 and the Task array at index 1. That is the
        /// layout GetRolePropertiesCompletedEventArgs receives as e.Results, so this order and the
        /// indices that class reads must change together.
        /// </summary>
        private object[] OnEndGetRoleProperties(System.IAsyncResult result) {
            string Description = this.GetDefaultValueForInitialization<string>();
            Task[] retVal = ((ReportingService2005Soap)(this)).EndGetRoleProperties(out Description, result);
            return new object[] {
                    Description,
                    retVal};
        }
        
        /// <summary>
        /// Hands the two-element results array to GetRolePropertiesCompletedEventArgs together with
        /// the error, cancellation flag and userState.
        /// </summary>
        private void OnGetRolePropertiesCompleted(object state) {
            if ((this.getRolePropertiesCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.getRolePropertiesCompleted(this, new GetRolePropertiesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload that passes null as userState.
        /// </summary>
        public void GetRolePropertiesAsync(string Name) {
            this.GetRolePropertiesAsync(Name, null);
        }
        
        /// <summary>
        /// Caches the three delegates on first use, then starts the call through InvokeAsync.
        /// </summary>
        public void GetRolePropertiesAsync(string Name, object userState) {
            if ((this.onBeginGetRolePropertiesDelegate == null)) {
                this.onBeginGetRolePropertiesDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginGetRoleProperties);
            }
            if ((this.onEndGetRolePropertiesDelegate == null)) {
                this.onEndGetRolePropertiesDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate(this.OnEndGetRoleProperties);
            }
            if ((this.onGetRolePropertiesCompletedDelegate == null)) {
                this.onGetRolePropertiesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetRolePropertiesCompleted);
            }
            // Name at index 0, matching OnBeginGetRoleProperties.
            base.InvokeAsync(this.onBeginGetRolePropertiesDelegate, new object[] {
                        Name}, this.onEndGetRolePropertiesDelegate, this.onGetRolePropertiesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards the new name, description and Task array for SetRoleProperties to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginSetRoleProperties(string Name, string Description, Task[] Tasks, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetRoleProperties(Name, Description, Tasks, callback, asyncState);
        }
        
        /// <summary>
        /// Completes SetRoleProperties, which returns nothing.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void ReportingService2005Soap.EndSetRoleProperties(System.IAsyncResult result) {
            base.Channel.EndSetRoleProperties(result);
        }
        
        /// <summary>
        /// Same slot layout as OnBeginCreateRole: two strings at 0 and 1, then the Task array at 2.
        /// Mixing up the two string slots would go undetected at run time.
        /// </summary>
        private System.IAsyncResult OnBeginSetRoleProperties(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Name = ((string)(inValues[0]));
            string Description = ((string)(inValues[1]));
            Task[] Tasks = ((Task[])(inValues[2]));
            return ((ReportingService2005Soap)(this)).BeginSetRoleProperties(Name, Description, Tasks, callback, asyncState);
        }
        
        /// <summary>
        /// Null results, since the operation returns nothing.
        /// </summary>
        private object[] OnEndSetRoleProperties(System.IAsyncResult result) {
            ((ReportingService2005Soap)(this)).EndSetRoleProperties(result);
            return null;
        }
        
        /// <summary>
        /// Raises setRolePropertiesCompleted only when a handler is attached, with no result
        /// payload.
        /// </summary>
        private void OnSetRolePropertiesCompleted(object state) {
            if ((this.setRolePropertiesCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.setRolePropertiesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload with a null userState.
        /// </summary>
        public void SetRolePropertiesAsync(string Name, string Description, Task[] Tasks) {
            this.SetRolePropertiesAsync(Name, Description, Tasks, null);
        }
        
        /// <summary>
        /// Creates the delegates lazily, then invokes asynchronously with the three arguments.
        /// </summary>
        public void SetRolePropertiesAsync(string Name, string Description, Task[] Tasks, object userState) {
            if ((this.onBeginSetRolePropertiesDelegate == null)) {
                this.onBeginSetRolePropertiesDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginSetRoleProperties);
            }
            if ((this.onEndSetRolePropertiesDelegate == null)) {
                this.onEndSetRolePropertiesDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate(this.OnEndSetRoleProperties);
            }
            if ((this.onSetRolePropertiesCompletedDelegate == null)) {
                this.onSetRolePropertiesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetRolePropertiesCompleted);
            }
            // Name, Description, Tasks in the order OnBeginSetRoleProperties reads them.
            base.InvokeAsync(this.onBeginSetRolePropertiesDelegate, new object[] {
                        Name,
                        Description,
                        Tasks}, this.onEndSetRolePropertiesDelegate, this.onSetRolePropertiesCompletedDelegate, userState);
        }

        /// <summary>
        /// GetSystemPolicies takes no arguments apart from the callback and state.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginGetSystemPolicies(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetSystemPolicies(callback, asyncState);
        }
        
        /// <summary>
        /// Returns the channel's system-wide Policy array unchanged.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Policy[] ReportingService2005Soap.EndGetSystemPolicies(System.IAsyncResult result) {
            return base.Channel.EndGetSystemPolicies(result);
        }
        
        /// <summary>
        /// inValues is not read here because GetSystemPoliciesAsync passes null; indexing it would
        /// throw.
        /// </summary>
        private System.IAsyncResult OnBeginGetSystemPolicies(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((ReportingService2005Soap)(this)).BeginGetSystemPolicies(callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the Policy array as element 0 of the results.
        /// </summary>
        private object[] OnEndGetSystemPolicies(System.IAsyncResult result) {
            Policy[] retVal = ((ReportingService2005Soap)(this)).EndGetSystemPolicies(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Passes the one-element results array into GetSystemPoliciesCompletedEventArgs.
        /// </summary>
        private void OnGetSystemPoliciesCompleted(object state) {
            if ((this.getSystemPoliciesCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.getSystemPoliciesCompleted(this, new GetSystemPoliciesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload with a null userState.
        /// </summary>
        public void GetSystemPoliciesAsync() {
            this.GetSystemPoliciesAsync(null);
        }
        
        /// <summary>
        /// Delegates are cached on first use, as in the other XAsync methods.
        /// </summary>
        public void GetSystemPoliciesAsync(object userState) {
            if ((this.onBeginGetSystemPoliciesDelegate == null)) {
                this.onBeginGetSystemPoliciesDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginGetSystemPolicies);
            }
            if ((this.onEndGetSystemPoliciesDelegate == null)) {
                this.onEndGetSystemPoliciesDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate(this.OnEndGetSystemPolicies);
            }
            if ((this.onGetSystemPoliciesCompletedDelegate == null)) {
                this.onGetSystemPoliciesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetSystemPoliciesCompleted);
            }
            // Passes null for inValues because there are no arguments to carry;
            // OnBeginGetSystemPolicies ignores the parameter.
            base.InvokeAsync(this.onBeginGetSystemPoliciesDelegate, null, this.onEndGetSystemPoliciesDelegate, this.onGetSystemPoliciesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards the replacement system Policy array to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginSetSystemPolicies(Policy[] Policies, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetSystemPolicies(Policies, callback, asyncState);
        }
        
        /// <summary>
        /// Completes SetSystemPolicies; there is no return value to pass back.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void ReportingService2005Soap.EndSetSystemPolicies(System.IAsyncResult result) {
            base.Channel.EndSetSystemPolicies(result);
        }
        
        /// <summary>
        /// Index 0 holds the Policy array from SetSystemPoliciesAsync. A null array would be cast
        /// and forwarded as null.
        /// </summary>
        private System.IAsyncResult OnBeginSetSystemPolicies(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Policy[] Policies = ((Policy[])(inValues[0]));
            return ((ReportingService2005Soap)(this)).BeginSetSystemPolicies(Policies, callback, asyncState);
        }
        
        /// <summary>
        /// Null results, since the operation returns nothing.
        /// </summary>
        private object[] OnEndSetSystemPolicies(System.IAsyncResult result) {
            ((ReportingService2005Soap)(this)).EndSetSystemPolicies(result);
            return null;
        }
        
        /// <summary>
        /// Reports only error, cancellation and userState, and only when a handler is attached.
        /// </summary>
        private void OnSetSystemPoliciesCompleted(object state) {
            if ((this.setSystemPoliciesCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.setSystemPoliciesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload that supplies a null userState.
        /// </summary>
        public void SetSystemPoliciesAsync(Policy[] Policies) {
            this.SetSystemPoliciesAsync(Policies, null);
        }
        
        /// <summary>
        /// Delegates are built once and reused for later calls.
        /// </summary>
        public void SetSystemPoliciesAsync(Policy[] Policies, object userState) {
            if ((this.onBeginSetSystemPoliciesDelegate == null)) {
                this.onBeginSetSystemPoliciesDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginSetSystemPolicies);
            }
            if ((this.onEndSetSystemPoliciesDelegate == null)) {
                this.onEndSetSystemPoliciesDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate(this.OnEndSetSystemPolicies);
            }
            if ((this.onSetSystemPoliciesCompletedDelegate == null)) {
                this.onSetSystemPoliciesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetSystemPoliciesCompleted);
            }
            // A single-element array carrying Policies at index 0.
            base.InvokeAsync(this.onBeginSetSystemPoliciesDelegate, new object[] {
                        Policies}, this.onEndSetSystemPoliciesDelegate, this.onSetSystemPoliciesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Starts GetPolicies for the given item path on the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginGetPolicies(string Item, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetPolicies(Item, callback, asyncState);
        }
        
        /// <summary>
        /// InheritParent is returned through the out parameter alongside the Policy array, both
        /// from one End call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Policy[] ReportingService2005Soap.EndGetPolicies(out bool InheritParent, System.IAsyncResult result) {
            return base.Channel.EndGetPolicies(out InheritParent, result);
        }
        
        /// <summary>
        /// Reads the item path from index 0.
        /// </summary>
        private System.IAsyncResult OnBeginGetPolicies(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Item = ((string)(inValues[0]));
            return ((ReportingService2005Soap)(this)).BeginGetPolicies(Item, callback, asyncState);
        }
        
        /// <summary>
        /// InheritParent starts as default(bool), which is false, and is then set by End through
        /// out. The results array holds the boxed bool at index 0 and the Policy array at index 1,
        /// the layout GetPoliciesCompletedEventArgs receives as e.Results.
        /// </summary>
        private object[] OnEndGetPolicies(System.IAsyncResult result) {
            bool InheritParent = this.GetDefaultValueForInitialization<bool>();
            Policy[] retVal = ((ReportingService2005Soap)(this)).EndGetPolicies(out InheritParent, result);
            return new object[] {
                    InheritParent,
                    retVal};
        }
        
        /// <summary>
        /// Hands the two-element results to GetPoliciesCompletedEventArgs with the error,
        /// cancellation flag and userState.
        /// </summary>
        private void OnGetPoliciesCompleted(object state) {
            if ((this.getPoliciesCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.getPoliciesCompleted(this, new GetPoliciesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload with a null userState.
        /// </summary>
        public void GetPoliciesAsync(string Item) {
            this.GetPoliciesAsync(Item, null);
        }
        
        /// <summary>
        /// Lazily creates and caches the three delegates, then starts the call.
        /// </summary>
        public void GetPoliciesAsync(string Item, object userState) {
            if ((this.onBeginGetPoliciesDelegate == null)) {
                this.onBeginGetPoliciesDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginGetPolicies);
            }
            if ((this.onEndGetPoliciesDelegate == null)) {
                this.onEndGetPoliciesDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate(this.OnEndGetPolicies);
            }
            if ((this.onGetPoliciesCompletedDelegate == null)) {
                this.onGetPoliciesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetPoliciesCompleted);
            }
            // Item at index 0, as OnBeginGetPolicies expects.
            base.InvokeAsync(this.onBeginGetPoliciesDelegate, new object[] {
                        Item}, this.onEndGetPoliciesDelegate, this.onGetPoliciesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards the item path and its new Policy array to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginSetPolicies(string Item, Policy[] Policies, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetPolicies(Item, Policies, callback, asyncState);
        }
        
        /// <summary>
        /// Completes SetPolicies, which has no return value.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void ReportingService2005Soap.EndSetPolicies(System.IAsyncResult result) {
            base.Channel.EndSetPolicies(result);
        }
        
        /// <summary>
        /// Reads the string Item at index 0 and the Policy array at index 1. Reversing the array in
        /// SetPoliciesAsync would make the cast at index 0 throw.
        /// </summary>
        private System.IAsyncResult OnBeginSetPolicies(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Item = ((string)(inValues[0]));
            Policy[] Policies = ((Policy[])(inValues[1]));
            return ((ReportingService2005Soap)(this)).BeginSetPolicies(Item, Policies, callback, asyncState);
        }
        
        /// <summary>
        /// Null results, since the operation returns nothing.
        /// </summary>
        private object[] OnEndSetPolicies(System.IAsyncResult result) {
            ((ReportingService2005Soap)(this)).EndSetPolicies(result);
            return null;
        }
        
        /// <summary>
        /// Raises setPoliciesCompleted with no result payload, and only if a handler is attached.
        /// </summary>
        private void OnSetPoliciesCompleted(object state) {
            if ((this.setPoliciesCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.setPoliciesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload that passes null as userState.
        /// </summary>
        public void SetPoliciesAsync(string Item, Policy[] Policies) {
            this.SetPoliciesAsync(Item, Policies, null);
        }
        
        /// <summary>
        /// Delegates are cached on first use.
        /// </summary>
        public void SetPoliciesAsync(string Item, Policy[] Policies, object userState) {
            if ((this.onBeginSetPoliciesDelegate == null)) {
                this.onBeginSetPoliciesDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginSetPolicies);
            }
            if ((this.onEndSetPoliciesDelegate == null)) {
                this.onEndSetPoliciesDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate(this.OnEndSetPolicies);
            }
            if ((this.onSetPoliciesCompletedDelegate == null)) {
                this.onSetPoliciesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetPoliciesCompleted);
            }
            // Item then Policies, matching indices 0 and 1 in OnBeginSetPolicies.
            base.InvokeAsync(this.onBeginSetPoliciesDelegate, new object[] {
                        Item,
                        Policies}, this.onEndSetPoliciesDelegate, this.onSetPoliciesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Starts InheritParentSecurity for the given item path.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginInheritParentSecurity(string Item, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginInheritParentSecurity(Item, callback, asyncState);
        }
        
        /// <summary>
        /// Completes InheritParentSecurity; it returns nothing.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void ReportingService2005Soap.EndInheritParentSecurity(System.IAsyncResult result) {
            base.Channel.EndInheritParentSecurity(result);
        }
        
        /// <summary>
        /// The item path is the only input, at index 0.
        /// </summary>
        private System.IAsyncResult OnBeginInheritParentSecurity(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Item = ((string)(inValues[0]));
            return ((ReportingService2005Soap)(this)).BeginInheritParentSecurity(Item, callback, asyncState);
        }
        
        /// <summary>
        /// Null results, since there is nothing to return.
        /// </summary>
        private object[] OnEndInheritParentSecurity(System.IAsyncResult result) {
            ((ReportingService2005Soap)(this)).EndInheritParentSecurity(result);
            return null;
        }
        
        /// <summary>
        /// Reports only error, cancellation and userState, and only to attached handlers.
        /// </summary>
        private void OnInheritParentSecurityCompleted(object state) {
            if ((this.inheritParentSecurityCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.inheritParentSecurityCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload with a null userState.
        /// </summary>
        public void InheritParentSecurityAsync(string Item) {
            this.InheritParentSecurityAsync(Item, null);
        }
        
        /// <summary>
        /// Lazily builds the delegates, then invokes through InvokeAsync.
        /// </summary>
        public void InheritParentSecurityAsync(string Item, object userState) {
            if ((this.onBeginInheritParentSecurityDelegate == null)) {
                this.onBeginInheritParentSecurityDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginInheritParentSecurity);
            }
            if ((this.onEndInheritParentSecurityDelegate == null)) {
                this.onEndInheritParentSecurityDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate(this.OnEndInheritParentSecurity);
            }
            if ((this.onInheritParentSecurityCompletedDelegate == null)) {
                this.onInheritParentSecurityCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnInheritParentSecurityCompleted);
            }
            // Item at index 0, matching OnBeginInheritParentSecurity.
            base.InvokeAsync(this.onBeginInheritParentSecurityDelegate, new object[] {
                        Item}, this.onEndInheritParentSecurityDelegate, this.onInheritParentSecurityCompletedDelegate, userState);
        }

        /// <summary>
        /// Opens the proxy through ICommunicationObject. The cast reaches ClientBase's explicit
        /// implementation of BeginOpen. inValues is ignored because OpenAsync passes null.
        /// </summary>
        private System.IAsyncResult OnBeginOpen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((System.ServiceModel.ICommunicationObject)(this)).BeginOpen(callback, asyncState);
        }
        
        /// <summary>
        /// Completes the open; there are no results, so null is returned.
        /// </summary>
        private object[] OnEndOpen(System.IAsyncResult result) {
            ((System.ServiceModel.ICommunicationObject)(this)).EndOpen(result);
            return null;
        }
        
        /// <summary>
        /// Raises openCompleted with the error, cancellation flag and userState, and only when a
        /// handler is attached.
        /// </summary>
        private void OnOpenCompleted(object state) {
            if ((this.openCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.openCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload with a null userState.
        /// </summary>
        public void OpenAsync() {
            this.OpenAsync(null);
        }
        
        /// <summary>
        /// Uses the same begin/end/completed pipeline as the service operations, so opening the
        /// proxy also reports its outcome through an event.
        /// </summary>
        public void OpenAsync(object userState) {
            if ((this.onBeginOpenDelegate == null)) {
                this.onBeginOpenDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginOpen);
            }
            if ((this.onEndOpenDelegate == null)) {
                this.onEndOpenDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate(this.OnEndOpen);
            }
            if ((this.onOpenCompletedDelegate == null)) {
                this.onOpenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnOpenCompleted);
            }
            // Null inValues, since opening takes no arguments.
            base.InvokeAsync(this.onBeginOpenDelegate, null, this.onEndOpenDelegate, this.onOpenCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Closes the proxy through ClientBase's explicit ICommunicationObject.BeginClose; inValues
        /// is ignored.
        /// </summary>
        private System.IAsyncResult OnBeginClose(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((System.ServiceModel.ICommunicationObject)(this)).BeginClose(callback, asyncState);
        }
        
        /// <summary>
        /// Completes the close and returns null, since there are no results.
        /// </summary>
        private object[] OnEndClose(System.IAsyncResult result) {
            ((System.ServiceModel.ICommunicationObject)(this)).EndClose(result);
            return null;
        }
        
        /// <summary>
        /// Raises closeCompleted only when a handler is attached. Otherwise a failed close goes
        /// unreported.
        /// </summary>
        private void OnCloseCompleted(object state) {
            if ((this.closeCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.closeCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload with a null userState.
        /// </summary>
        public void CloseAsync() {
            this.CloseAsync(null);
        }
        
        /// <summary>
        /// Delegates are created on first use and reused, as for every other operation.
        /// </summary>
        public void CloseAsync(object userState) {
            if ((this.onBeginCloseDelegate == null)) {
                this.onBeginCloseDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginClose);
            }
            if ((this.onEndCloseDelegate == null)) {
                this.onEndCloseDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate(this.OnEndClose);
            }
            if ((this.onCloseCompletedDelegate == null)) {
                this.onCloseCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCloseCompleted);
            }
            // Null inValues, since closing takes no arguments.
            base.InvokeAsync(this.onBeginCloseDelegate, null, this.onEndCloseDelegate, this.onCloseCompletedDelegate, userState);
        }
        
        /// <summary>
        /// ClientBase gets the object behind base.Channel from this override. Every Begin and End
        /// forward above therefore runs through a ReportingService2005SoapClientChannel built
        /// around this client.
        /// </summary>
        protected override ReportingService2005Soap CreateChannel() {
            return new ReportingService2005SoapClientChannel(this);
        }
    }
}
