/*
 * Implements the asynchronous side of a Reporting Services 2005 SOAP contract on top of WCF's
 * ChannelBase, with one Begin/End pair for each operation. Each Begin method copies its inputs
 * into an object array, in the order the operation declares them, and passes that array to
 * BeginInvoke together with an operation name string, the caller's callback and a state object. It
 * returns the resulting IAsyncResult without changes. The matching End method must be given that
 * same IAsyncResult. It calls EndInvoke with the same operation name and an array sized for any
 * out parameters, then casts the returned object to the declared result type. The channel keeps no
 * state of its own; it relies entirely on the ClientBase that was passed when it was constructed.
 */
namespace C1.LightSwitch.PdfViewer.ReportingService {
    using System;
    
    
    public partial class ReportingService2005SoapClient : System.ServiceModel.ClientBase<ReportingService2005Soap>, ReportingService2005Soap {
        
        private partial class ReportingService2005SoapClientChannel : System.ServiceModel.ClientBase<ReportingService2005Soap>.ChannelBase<ReportingService2005Soap>, ReportingService2005Soap {
            
            /// <summary>
            /// The channel is bound to the given client, and the base constructor takes the channel
            /// factory and endpoint from it. This type adds no fields, so every call goes through
            /// the client's configuration.
            /// </summary>
            public ReportingService2005SoapClientChannel(System.ServiceModel.ClientBase<ReportingService2005Soap> client) : 
                    base(client) {
            }
            
            /// <summary>
            /// The request wrapper is sent as the only argument. Slot 0 must hold it because the
            /// array is matched to the operation's parameters by position.
            /// </summary>
            public System.IAsyncResult BeginGetSystemPermissions(GetSystemPermissionsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                // BeginInvoke returns without waiting for the reply. The callback, if one is
                // supplied, runs when the call completes, and asyncState comes back unchanged as
                // the AsyncState of the returned IAsyncResult.
                System.IAsyncResult _result = base.BeginInvoke("GetSystemPermissions", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Pass in the IAsyncResult returned by BeginGetSystemPermissions. The zero-length
            /// array shows that no out parameters need copying back, and any fault raised by the
            /// service is thrown here rather than from the Begin call.
            /// </summary>
            public GetSystemPermissionsResponse EndGetSystemPermissions(System.IAsyncResult result) {
                object[] _args = new object[0];
                // EndInvoke returns object, so this cast sets the static type. A reply of any
                // other type would throw InvalidCastException at this point.
                GetSystemPermissionsResponse _result = ((GetSystemPermissionsResponse)(base.EndInvoke("GetSystemPermissions", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// This has the same single-wrapper shape as BeginGetSystemPermissions; only the
            /// operation name string is different.
            /// </summary>
            public System.IAsyncResult BeginGetPermissions(GetPermissionsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetPermissions", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// The operation name passed to EndInvoke must be the same string as in
            /// BeginGetPermissions, because a name that does not match cannot complete the pending
            /// call.
            /// </summary>
            public GetPermissionsResponse EndGetPermissions(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetPermissionsResponse _result = ((GetPermissionsResponse)(base.EndInvoke("GetPermissions", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// This operation takes three separate strings instead of a request wrapper. Slot order
            /// userName, password, authority is the order the array must keep for the values to
            /// reach the right parameters.
            /// </summary>
            public System.IAsyncResult BeginLogonUser(string userName, string password, string authority, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = userName;
                _args[1] = password;
                _args[2] = authority;
                System.IAsyncResult _result = base.BeginInvoke("LogonUser", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Nothing is returned, but this must still be called with the result of BeginLogonUser
            /// to complete the call and to observe any fault the logon raised.
            /// </summary>
            public void EndLogonUser(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("LogonUser", _args, result);
            }
            
            /// <summary>
            /// The operation has no inputs, so an empty array is passed instead of null. Only the
            /// callback and state object carry information from the caller.
            /// </summary>
            public System.IAsyncResult BeginLogoff(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = base.BeginInvoke("Logoff", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// As with EndLogonUser, completion is signalled only by returning normally or by
            /// throwing.
            /// </summary>
            public void EndLogoff(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("Logoff", _args, result);
            }
            
            /// <summary>
            /// The request and response wrapper types carry all inputs and outputs here, so the
            /// Begin array always holds exactly one element.
            /// </summary>
            public System.IAsyncResult BeginCreateModel(CreateModelRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("CreateModel", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// The result comes back as the CreateModelResponse wrapper, and the caller reads the
            /// actual output values from its members.
            /// </summary>
            public CreateModelResponse EndCreateModel(System.IAsyncResult result) {
                object[] _args = new object[0];
                CreateModelResponse _result = ((CreateModelResponse)(base.EndInvoke("CreateModel", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// This uses the same wrapper pattern as BeginCreateModel, with the GetModelDefinition
            /// operation name.
            /// </summary>
            public System.IAsyncResult BeginGetModelDefinition(GetModelDefinitionRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetModelDefinition", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// The cast is to a reference type, so a null returned by EndInvoke reaches the caller
            /// as null instead of throwing.
            /// </summary>
            public GetModelDefinitionResponse EndGetModelDefinition(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetModelDefinitionResponse _result = ((GetModelDefinitionResponse)(base.EndInvoke("GetModelDefinition", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// The SetModelDefinitionRequest wrapper is the single element sent to the
            /// SetModelDefinition operation.
            /// </summary>
            public System.IAsyncResult BeginSetModelDefinition(SetModelDefinitionRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("SetModelDefinition", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Even though this is a set operation, it returns a response wrapper, so the caller
            /// gets back whatever outputs the wrapper defines.
            /// </summary>
            public SetModelDefinitionResponse EndSetModelDefinition(System.IAsyncResult result) {
                object[] _args = new object[0];
                SetModelDefinitionResponse _result = ((SetModelDefinitionResponse)(base.EndInvoke("SetModelDefinition", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// A single string, Model, is sent in slot 0 instead of a request wrapper.
            /// </summary>
            public System.IAsyncResult BeginListModelPerspectives(string Model, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = Model;
                System.IAsyncResult _result = base.BeginInvoke("ListModelPerspectives", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// The cast is to the array type ModelCatalogItem[]. A null from EndInvoke passes the
            /// cast and reaches the caller as null, so callers should check before iterating.
            /// </summary>
            public ModelCatalogItem[] EndListModelPerspectives(System.IAsyncResult result) {
                object[] _args = new object[0];
                ModelCatalogItem[] _result = ((ModelCatalogItem[])(base.EndInvoke("ListModelPerspectives", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// The GetUserModelRequest wrapper is sent as the one argument of GetUserModel.
            /// </summary>
            public System.IAsyncResult BeginGetUserModel(GetUserModelRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetUserModel", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// This completes GetUserModel and returns its response wrapper without inspecting it.
            /// </summary>
            public GetUserModelResponse EndGetUserModel(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetUserModelResponse _result = ((GetUserModelResponse)(base.EndInvoke("GetUserModel", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// The bool Recursive is boxed when it is stored in the object array. The slot order
            /// Model, ModelItemID, Recursive must match the operation's parameter order.
            /// </summary>
            public System.IAsyncResult BeginListModelItemChildren(string Model, string ModelItemID, bool Recursive, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = Model;
                _args[1] = ModelItemID;
                _args[2] = Recursive;
                System.IAsyncResult _result = base.BeginInvoke("ListModelItemChildren", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// The reply is cast to ModelItem[], and no filtering or copying is applied before it
            /// is returned.
            /// </summary>
            public ModelItem[] EndListModelItemChildren(System.IAsyncResult result) {
                object[] _args = new object[0];
                ModelItem[] _result = ((ModelItem[])(base.EndInvoke("ListModelItemChildren", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// This sends two strings, Model then ModelItemID, and receives a permission list in
            /// EndGetModelItemPermissions.
            /// </summary>
            public System.IAsyncResult BeginGetModelItemPermissions(string Model, string ModelItemID, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = Model;
                _args[1] = ModelItemID;
                System.IAsyncResult _result = base.BeginInvoke("GetModelItemPermissions", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// The permissions come back as a plain string array cast straight from EndInvoke.
            /// </summary>
            public string[] EndGetModelItemPermissions(System.IAsyncResult result) {
                object[] _args = new object[0];
                string[] _result = ((string[])(base.EndInvoke("GetModelItemPermissions", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// The inputs are the same two strings as in BeginGetModelItemPermissions. The extra
            /// InheritParent output is only available from EndGetModelItemPolicies.
            /// </summary>
            public System.IAsyncResult BeginGetModelItemPolicies(string Model, string ModelItemID, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = Model;
                _args[1] = ModelItemID;
                System.IAsyncResult _result = base.BeginInvoke("GetModelItemPolicies", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// This is the only End method here with an out parameter. The one-element array gives
            /// EndInvoke a slot to write the returned InheritParent value into, while the Policy
            /// array comes back as the return value.
            /// </summary>
            public Policy[] EndGetModelItemPolicies(out bool InheritParent, System.IAsyncResult result) {
                object[] _args = new object[1];
                Policy[] _result = ((Policy[])(base.EndInvoke("GetModelItemPolicies", _args, result)));
                // This read must come after EndInvoke, because the slot is only filled by that
                // call. The unboxing cast requires a bool to be present there.
                InheritParent = ((bool)(_args[0]));
                return _result;
            }
            
            /// <summary>
            /// Three inputs are sent, with the Policy array in slot 2 as a single element and not
            /// spread across slots.
            /// </summary>
            public System.IAsyncResult BeginSetModelItemPolicies(string Model, string ModelItemID, Policy[] Policies, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = Model;
                _args[1] = ModelItemID;
                _args[2] = Policies;
                System.IAsyncResult _result = base.BeginInvoke("SetModelItemPolicies", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// There is no return value; this completes SetModelItemPolicies and throws if the
            /// service reported a fault.
            /// </summary>
            public void EndSetModelItemPolicies(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("SetModelItemPolicies", _args, result);
            }
            
            /// <summary>
            /// Only Model and ModelItemID are sent, and no policy data travels with this operation.
            /// </summary>
            public System.IAsyncResult BeginInheritModelItemParentSecurity(string Model, string ModelItemID, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = Model;
                _args[1] = ModelItemID;
                System.IAsyncResult _result = base.BeginInvoke("InheritModelItemParentSecurity", _args, callback, asyncState);
                return _result;
            }
            
            public void EndInheritModelItemParentSecurity(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("InheritModelItemParentSecurity", _args, result);
            }
            
            /// <summary>
            /// Unlike the other model item security operations, this one takes only Model and no
            /// item id.
            /// </summary>
            public System.IAsyncResult BeginRemoveAllModelItemPolicies(string Model, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = Model;
                System.IAsyncResult _result = base.BeginInvoke("RemoveAllModelItemPolicies", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes RemoveAllModelItemPolicies; like the other void End methods, it must still
            /// be called to finish the call.
            /// </summary>
            public void EndRemoveAllModelItemPolicies(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("RemoveAllModelItemPolicies", _args, result);
            }
            
            /// <summary>
            /// The ModelDrillthroughReport array goes in slot 2 after the two identifying strings,
            /// and the order Model, ModelItemID, Reports must be kept.
            /// </summary>
            public System.IAsyncResult BeginSetModelDrillthroughReports(string Model, string ModelItemID, ModelDrillthroughReport[] Reports, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = Model;
                _args[1] = ModelItemID;
                _args[2] = Reports;
                System.IAsyncResult _result = base.BeginInvoke("SetModelDrillthroughReports", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// This completes SetModelDrillthroughReports and has no output to return.
            /// </summary>
            public void EndSetModelDrillthroughReports(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("SetModelDrillthroughReports", _args, result);
            }
            
            /// <summary>
            /// This sends the same two identifiers that BeginSetModelDrillthroughReports uses and
            /// receives the report list back in the End call.
            /// </summary>
            public System.IAsyncResult BeginListModelDrillthroughReports(string Model, string ModelItemID, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = Model;
                _args[1] = ModelItemID;
                System.IAsyncResult _result = base.BeginInvoke("ListModelDrillthroughReports", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// The list is returned as the ModelDrillthroughReport[] cast, with the same element
            /// type that SetModelDrillthroughReports accepts.
            /// </summary>
            public ModelDrillthroughReport[] EndListModelDrillthroughReports(System.IAsyncResult result) {
                object[] _args = new object[0];
                ModelDrillthroughReport[] _result = ((ModelDrillthroughReport[])(base.EndInvoke("ListModelDrillthroughReports", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Four inputs fill slots 0 to 3 in the order DataSource, Model, Parent, Properties.
            /// Adding or reordering a parameter requires changing both the array size and the
            /// indices.
            /// </summary>
            public System.IAsyncResult BeginGenerateModel(string DataSource, string Model, string Parent, Property[] Properties, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[4];
                _args[0] = DataSource;
                _args[1] = Model;
                _args[2] = Parent;
                _args[3] = Properties;
                System.IAsyncResult _result = base.BeginInvoke("GenerateModel", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Warnings are returned as data in a Warning array and are not thrown, so a call that
            /// completes with warnings still returns normally here.
            /// </summary>
            public Warning[] EndGenerateModel(System.IAsyncResult result) {
                object[] _args = new object[0];
                Warning[] _result = ((Warning[])(base.EndInvoke("GenerateModel", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// This sends only the Model string, and any warnings come back from
            /// EndRegenerateModel.
            /// </summary>
            public System.IAsyncResult BeginRegenerateModel(string Model, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = Model;
                System.IAsyncResult _result = base.BeginInvoke("RegenerateModel", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// The reply is cast to Warning[] in the same way as EndGenerateModel.
            /// </summary>
            public Warning[] EndRegenerateModel(System.IAsyncResult result) {
                object[] _args = new object[0];
                Warning[] _result = ((Warning[])(base.EndInvoke("RegenerateModel", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// This operation has no inputs, so the array is empty, and the reply is a string
            /// array.
            /// </summary>
            public System.IAsyncResult BeginListSecureMethods(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = base.BeginInvoke("ListSecureMethods", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// The result is returned as string[] exactly as EndInvoke produced it.
            /// </summary>
            public string[] EndListSecureMethods(System.IAsyncResult result) {
                object[] _args = new object[0];
                string[] _result = ((string[])(base.EndInvoke("ListSecureMethods", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// No inputs are sent. The string that identifies the new batch is only available from
            /// EndCreateBatch.
            /// </summary>
            public System.IAsyncResult BeginCreateBatch(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = base.BeginInvoke("CreateBatch", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// The string cast is a reference cast, so a null reply gives null and not an
            /// exception.
            /// </summary>
            public string EndCreateBatch(System.IAsyncResult result) {
                object[] _args = new object[0];
                string _result = ((string)(base.EndInvoke("CreateBatch", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Like BeginCreateBatch, this operation takes no arguments here.
            /// </summary>
            public System.IAsyncResult BeginCancelBatch(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = base.BeginInvoke("CancelBatch", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// This completes CancelBatch, and success is shown only by returning without throwing.
            /// </summary>
            public void EndCancelBatch(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("CancelBatch", _args, result);
            }
            
            /// <summary>
            /// This starts ExecuteBatch with an empty argument array.
            /// </summary>
            public System.IAsyncResult BeginExecuteBatch(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = base.BeginInvoke("ExecuteBatch", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// This completes ExecuteBatch, and any failure reported by the service is thrown from
            /// this call.
            /// </summary>
            public void EndExecuteBatch(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("ExecuteBatch", _args, result);
            }
            
            /// <summary>
            /// The Property array is sent as one element. It is an input here, and the values the
            /// service returns come back from EndGetSystemProperties.
            /// </summary>
            public System.IAsyncResult BeginGetSystemProperties(Property[] Properties, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = Properties;
                System.IAsyncResult _result = base.BeginInvoke("GetSystemProperties", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// The returned Property array is a separate reply object cast from EndInvoke; it is
            /// not the array that was passed to the Begin call.
            /// </summary>
            public Property[] EndGetSystemProperties(System.IAsyncResult result) {
                object[] _args = new object[0];
                Property[] _result = ((Property[])(base.EndInvoke("GetSystemProperties", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// This uses the same argument shape as BeginGetSystemProperties, but the operation
            /// name is SetSystemProperties and nothing is returned.
            /// </summary>
            public System.IAsyncResult BeginSetSystemProperties(Property[] Properties, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = Properties;
                System.IAsyncResult _result = base.BeginInvoke("SetSystemProperties", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// This completes SetSystemProperties and has no output.
            /// </summary>
            public void EndSetSystemProperties(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("SetSystemProperties", _args, result);
            }
            
            /// <summary>
            /// This sends one string, Item, for the DeleteItem operation.
            /// </summary>
            public System.IAsyncResult BeginDeleteItem(string Item, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = Item;
                System.IAsyncResult _result = base.BeginInvoke("DeleteItem", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// This completes DeleteItem, and a fault from the service is thrown here.
            /// </summary>
            public void EndDeleteItem(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("DeleteItem", _args, result);
            }
            
            /// <summary>
            /// Item and Target sit in slots 0 and 1. Swapping them in the array would send each
            /// value under the other parameter.
            /// </summary>
            public System.IAsyncResult BeginMoveItem(string Item, string Target, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = Item;
                _args[1] = Target;
                System.IAsyncResult _result = base.BeginInvoke("MoveItem", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// This completes MoveItem and has no output.
            /// </summary>
            public void EndMoveItem(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("MoveItem", _args, result);
            }
            
            /// <summary>
            /// Item is a string and Recursive is a boxed bool, in that order.
            /// </summary>
            public System.IAsyncResult BeginListChildren(string Item, bool Recursive, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = Item;
                _args[1] = Recursive;
                System.IAsyncResult _result = base.BeginInvoke("ListChildren", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// The reply is cast to CatalogItem[], the same type that EndListDependentItems
            /// returns.
            /// </summary>
            public CatalogItem[] EndListChildren(System.IAsyncResult result) {
                object[] _args = new object[0];
                CatalogItem[] _result = ((CatalogItem[])(base.EndInvoke("ListChildren", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// This sends only the Item string for ListDependentItems.
            /// </summary>
            public System.IAsyncResult BeginListDependentItems(string Item, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = Item;
                System.IAsyncResult _result = base.BeginInvoke("ListDependentItems", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// The result has the same CatalogItem[] shape as EndListChildren, so both replies can
            /// be handled by the same code.
            /// </summary>
            public CatalogItem[] EndListDependentItems(System.IAsyncResult result) {
                object[] _args = new object[0];
                CatalogItem[] _result = ((CatalogItem[])(base.EndInvoke("ListDependentItems", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Item and an input Property array are sent. The values that come back are a new array
            /// returned by EndGetProperties.
            /// </summary>
            public System.IAsyncResult BeginGetProperties(string Item, Property[] Properties, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = Item;
                _args[1] = Properties;
                System.IAsyncResult _result = base.BeginInvoke("GetProperties", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// The returned Property array comes from the reply and is cast directly.
            /// </summary>
            public Property[] EndGetProperties(System.IAsyncResult result) {
                object[] _args = new object[0];
                Property[] _result = ((Property[])(base.EndInvoke("GetProperties", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// This uses the same two-slot layout as BeginGetProperties, with the operation name
            /// SetProperties.
            /// </summary>
            public System.IAsyncResult BeginSetProperties(string Item, Property[] Properties, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = Item;
                _args[1] = Properties;
                System.IAsyncResult _result = base.BeginInvoke("SetProperties", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// This completes SetProperties and has no output.
            /// </summary>
            public void EndSetProperties(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("SetProperties", _args, result);
            }
            
            /// <summary>
            /// This sends one string, Item, and the item's type comes back from EndGetItemType.
            /// </summary>
            public System.IAsyncResult BeginGetItemType(string Item, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = Item;
                System.IAsyncResult _result = base.BeginInvoke("GetItemType", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// ItemTypeEnum is a value type, so this cast unboxes. A null from EndInvoke would
            /// throw NullReferenceException here instead of producing a default value.
            /// </summary>
            public ItemTypeEnum EndGetItemType(System.IAsyncResult result) {
                object[] _args = new object[0];
                ItemTypeEnum _result = ((ItemTypeEnum)(base.EndInvoke("GetItemType", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Folder, Parent and Properties fill slots 0 to 2 in that order.
            /// </summary>
            public System.IAsyncResult BeginCreateFolder(string Folder, string Parent, Property[] Properties, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = Folder;
                _args[1] = Parent;
                _args[2] = Properties;
                System.IAsyncResult _result = base.BeginInvoke("CreateFolder", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// This completes CreateFolder, and any fault is thrown from this call.
            /// </summary>
            public void EndCreateFolder(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("CreateFolder", _args, result);
            }
            
            /// <summary>
            /// This is a wrapper-based call again, so one request object goes in slot 0.
            /// </summary>
            public System.IAsyncResult BeginCreateReport(CreateReportRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("CreateReport", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// This returns the CreateReportResponse wrapper as received.
            /// </summary>
            public CreateReportResponse EndCreateReport(System.IAsyncResult result) {
                object[] _args = new object[0];
                CreateReportResponse _result = ((CreateReportResponse)(base.EndInvoke("CreateReport", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// This sends the GetReportDefinitionRequest wrapper as the one argument.
            /// </summary>
            public System.IAsyncResult BeginGetReportDefinition(GetReportDefinitionRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetReportDefinition", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// The result is the GetReportDefinitionResponse wrapper, cast from EndInvoke.
            /// </summary>
            public GetReportDefinitionResponse EndGetReportDefinition(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetReportDefinitionResponse _result = ((GetReportDefinitionResponse)(base.EndInvoke("GetReportDefinition", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// This sends the SetReportDefinitionRequest wrapper as the one argument.
            /// </summary>
            public System.IAsyncResult BeginSetReportDefinition(SetReportDefinitionRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("SetReportDefinition", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// The result is returned as the SetReportDefinitionResponse wrapper.
            /// </summary>
            public SetReportDefinitionResponse EndSetReportDefinition(System.IAsyncResult result) {
                object[] _args = new object[0];
                SetReportDefinitionResponse _result = ((SetReportDefinitionResponse)(base.EndInvoke("SetReportDefinition", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// This sends the CreateResourceRequest wrapper as the one argument.
            /// </summary>
            public System.IAsyncResult BeginCreateResource(CreateResourceRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("CreateResource", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// This returns the CreateResourceResponse wrapper without inspecting it.
            /// </summary>
            public CreateResourceResponse EndCreateResource(System.IAsyncResult result) {
                object[] _args = new object[0];
                CreateResourceResponse _result = ((CreateResourceResponse)(base.EndInvoke("CreateResource", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// This sends the SetResourceContentsRequest wrapper to SetResourceContents.
            /// </summary>
            public System.IAsyncResult BeginSetResourceContents(SetResourceContentsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("SetResourceContents", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// The result is cast to SetResourceContentsResponse.
            /// </summary>
            public SetResourceContentsResponse EndSetResourceContents(System.IAsyncResult result) {
                object[] _args = new object[0];
                SetResourceContentsResponse _result = ((SetResourceContentsResponse)(base.EndInvoke("SetResourceContents", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// This sends the GetResourceContentsRequest wrapper to GetResourceContents.
            /// </summary>
            public System.IAsyncResult BeginGetResourceContents(GetResourceContentsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetResourceContents", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// The result is cast to GetResourceContentsResponse.
            /// </summary>
            public GetResourceContentsResponse EndGetResourceContents(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetResourceContentsResponse _result = ((GetResourceContentsResponse)(base.EndInvoke("GetResourceContents", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// This method has five inputs, the most of any call here. They go in slots 0 to 4 in
            /// the order Report, HistoryID, ForRendering (boxed), Values, Credentials.
            /// </summary>
            public System.IAsyncResult BeginGetReportParameters(string Report, string HistoryID, bool ForRendering, ParameterValue[] Values, DataSourceCredentials[] Credentials, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[5];
                _args[0] = Report;
                _args[1] = HistoryID;
                _args[2] = ForRendering;
                _args[3] = Values;
                _args[4] = Credentials;
                System.IAsyncResult _result = base.BeginInvoke("GetReportParameters", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// The parameter descriptions come back as a ReportParameter[] cast.
            /// </summary>
            public ReportParameter[] EndGetReportParameters(System.IAsyncResult result) {
                object[] _args = new object[0];
                ReportParameter[] _result = ((ReportParameter[])(base.EndInvoke("GetReportParameters", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Report and a ReportParameter array are sent. This is the same element type that
            /// EndGetReportParameters returns, so a fetched list can be sent back here.
            /// </summary>
            public System.IAsyncResult BeginSetReportParameters(string Report, ReportParameter[] Parameters, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = Report;
                _args[1] = Parameters;
                System.IAsyncResult _result = base.BeginInvoke("SetReportParameters", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// This completes SetReportParameters and has no output.
            /// </summary>
            public void EndSetReportParameters(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("SetReportParameters", _args, result);
            }
            
            /// <summary>
            /// Four inputs fill slots 0 to 3 in the order Report, Parent, Link, Properties.
            /// </summary>
            public System.IAsyncResult BeginCreateLinkedReport(string Report, string Parent, string Link, Property[] Properties, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[4];
                _args[0] = Report;
                _args[1] = Parent;
                _args[2] = Link;
                _args[3] = Properties;
                System.IAsyncResult _result = base.BeginInvoke("CreateLinkedReport", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// This completes CreateLinkedReport, and any fault is thrown here.
            /// </summary>
            public void EndCreateLinkedReport(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("CreateLinkedReport", _args, result);
            }
            
            /// <summary>
            /// This sends the Report string for GetReportLink.
            /// </summary>
            public System.IAsyncResult BeginGetReportLink(string Report, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = Report;
                System.IAsyncResult _result = base.BeginInvoke("GetReportLink", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// The link comes back as a string, and null passes the reference cast unchanged.
            /// </summary>
            public string EndGetReportLink(System.IAsyncResult result) {
                object[] _args = new object[0];
                string _result = ((string)(base.EndInvoke("GetReportLink", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Report goes in slot 0 and Link in slot 1, the same two values this pair's Get call
            /// works with.
            /// </summary>
            public System.IAsyncResult BeginSetReportLink(string Report, string Link, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = Report;
                _args[1] = Link;
                System.IAsyncResult _result = base.BeginInvoke("SetReportLink", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// This completes SetReportLink and has no output.
            /// </summary>
            public void EndSetReportLink(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("SetReportLink", _args, result);
            }
            
            /// <summary>
            /// This sends the GetRenderResourceRequest wrapper as the one argument.
            /// </summary>
            public System.IAsyncResult BeginGetRenderResource(GetRenderResourceRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetRenderResource", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// The result is cast to GetRenderResourceResponse.
            /// </summary>
            public GetRenderResourceResponse EndGetRenderResource(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetRenderResourceResponse _result = ((GetRenderResourceResponse)(base.EndInvoke("GetRenderResource", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// This sends the SetExecutionOptionsRequest wrapper as the one argument.
            /// </summary>
            public System.IAsyncResult BeginSetExecutionOptions(SetExecutionOptionsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("SetExecutionOptions", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// The result is cast to SetExecutionOptionsResponse.
            /// </summary>
            public SetExecutionOptionsResponse EndSetExecutionOptions(System.IAsyncResult result) {
                object[] _args = new object[0];
                SetExecutionOptionsResponse _result = ((SetExecutionOptionsResponse)(base.EndInvoke("SetExecutionOptions", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// This sends the GetExecutionOptionsRequest wrapper as the one argument.
            /// </summary>
            public System.IAsyncResult BeginGetExecutionOptions(GetExecutionOptionsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetExecutionOptions", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// The result is cast to GetExecutionOptionsResponse.
            /// </summary>
            public GetExecutionOptionsResponse EndGetExecutionOptions(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetExecutionOptionsResponse _result = ((GetExecutionOptionsResponse)(base.EndInvoke("GetExecutionOptions", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// This sends the SetCacheOptionsRequest wrapper as the one argument.
            /// </summary>
            public System.IAsyncResult BeginSetCacheOptions(SetCacheOptionsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("SetCacheOptions", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// The result is cast to SetCacheOptionsResponse.
            /// </summary>
            public SetCacheOptionsResponse EndSetCacheOptions(System.IAsyncResult result) {
                object[] _args = new object[0];
                SetCacheOptionsResponse _result = ((SetCacheOptionsResponse)(base.EndInvoke("SetCacheOptions", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// This sends the GetCacheOptionsRequest wrapper as the one argument.
            /// </summary>
            public System.IAsyncResult BeginGetCacheOptions(GetCacheOptionsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetCacheOptions", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// The result is cast to GetCacheOptionsResponse.
            /// </summary>
            public GetCacheOptionsResponse EndGetCacheOptions(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetCacheOptionsResponse _result = ((GetCacheOptionsResponse)(base.EndInvoke("GetCacheOptions", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// This sends only the Report string.
            /// </summary>
            public System.IAsyncResult BeginUpdateReportExecutionSnapshot(string Report, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = Report;
                System.IAsyncResult _result = base.BeginInvoke("UpdateReportExecutionSnapshot", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// This completes UpdateReportExecutionSnapshot and has no output.
            /// </summary>
            public void EndUpdateReportExecutionSnapshot(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("UpdateReportExecutionSnapshot", _args, result);
            }
            
            /// <summary>
            /// This sends only the Report string for FlushCache.
            /// </summary>
            public System.IAsyncResult BeginFlushCache(string Report, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = Report;
                System.IAsyncResult _result = base.BeginInvoke("FlushCache", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// This completes FlushCache, and a fault is thrown here if the service reported one.
            /// </summary>
            public void EndFlushCache(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("FlushCache", _args, result);
            }
            
            /// <summary>
            /// This operation has no inputs, so the argument array is empty.
            /// </summary>
            public System.IAsyncResult BeginListJobs(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = base.BeginInvoke("ListJobs", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// The job list is returned as a Job[] cast and may be null if EndInvoke returned null.
            /// </summary>
            public Job[] EndListJobs(System.IAsyncResult result) {
                object[] _args = new object[0];
                Job[] _result = ((Job[])(base.EndInvoke("ListJobs", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// This sends the JobID string for CancelJob.
            /// </summary>
            public System.IAsyncResult BeginCancelJob(string JobID, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = JobID;
                System.IAsyncResult _result = base.BeginInvoke("CancelJob", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// The bool result is unboxed, so EndInvoke must return a boxed bool. A null would
            /// throw NullReferenceException, and a different type would throw InvalidCastException.
            /// </summary>
            public bool EndCancelJob(System.IAsyncResult result) {
                object[] _args = new object[0];
                bool _result = ((bool)(base.EndInvoke("CancelJob", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// This is a five-argument call, with Overwrite boxed in slot 2 between Parent and
            /// Definition. The order DataSource, Parent, Overwrite, Definition, Properties must be
            /// kept.
            /// </summary>
            public System.IAsyncResult BeginCreateDataSource(string DataSource, string Parent, bool Overwrite, DataSourceDefinition Definition, Property[] Properties, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[5];
                _args[0] = DataSource;
                _args[1] = Parent;
                _args[2] = Overwrite;
                _args[3] = Definition;
                _args[4] = Properties;
                System.IAsyncResult _result = base.BeginInvoke("CreateDataSource", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// This completes CreateDataSource and has no output.
            /// </summary>
            public void EndCreateDataSource(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("CreateDataSource", _args, result);
            }
            
            /// <summary>
            /// This sends the DataSource string, and the definition comes back from
            /// EndGetDataSourceContents.
            /// </summary>
            public System.IAsyncResult BeginGetDataSourceContents(string DataSource, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = DataSource;
                System.IAsyncResult _result = base.BeginInvoke("GetDataSourceContents", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// This casts to DataSourceDefinition, the same type that BeginSetDataSourceContents
            /// takes, so a fetched definition can be sent back.
            /// </summary>
            public DataSourceDefinition EndGetDataSourceContents(System.IAsyncResult result) {
                object[] _args = new object[0];
                DataSourceDefinition _result = ((DataSourceDefinition)(base.EndInvoke("GetDataSourceContents", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// DataSource goes in slot 0 and the DataSourceDefinition in slot 1.
            /// </summary>
            public System.IAsyncResult BeginSetDataSourceContents(string DataSource, DataSourceDefinition Definition, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = DataSource;
                _args[1] = Definition;
                System.IAsyncResult _result = base.BeginInvoke("SetDataSourceContents", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// This completes SetDataSourceContents and has no output.
            /// </summary>
            public void EndSetDataSourceContents(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("SetDataSourceContents", _args, result);
            }
            
            /// <summary>
            /// This sends only the DataSource string.
            /// </summary>
            public System.IAsyncResult BeginEnableDataSource(string DataSource, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = DataSource;
                System.IAsyncResult _result = base.BeginInvoke("EnableDataSource", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// This completes EnableDataSource, and success is shown by returning normally.
            /// </summary>
            public void EndEnableDataSource(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("EnableDataSource", _args, result);
            }
            
            /// <summary>
            /// This is the counterpart of BeginEnableDataSource, with the same single string
            /// argument.
            /// </summary>
            public System.IAsyncResult BeginDisableDataSource(string DataSource, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = DataSource;
                System.IAsyncResult _result = base.BeginInvoke("DisableDataSource", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// This completes DisableDataSource and has no output.
            /// </summary>
            public void EndDisableDataSource(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("DisableDataSource", _args, result);
            }
            
            /// <summary>
            /// Item goes in slot 0 and the DataSource array in slot 1, where it is sent as one
            /// element.
            /// </summary>
            public System.IAsyncResult BeginSetItemDataSources(string Item, DataSource[] DataSources, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = Item;
                _args[1] = DataSources;
                System.IAsyncResult _result = base.BeginInvoke("SetItemDataSources", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// This completes SetItemDataSources, and like every void End method here it must still
            /// be called with the Begin result to finish the call.
            /// </summary>
            public void EndSetItemDataSources(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("SetItemDataSources", _args, result);
            }
        }
    }
}
