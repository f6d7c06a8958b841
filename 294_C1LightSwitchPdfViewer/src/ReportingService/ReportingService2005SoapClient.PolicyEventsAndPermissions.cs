/*
 * Implements part of a WCF ClientBase proxy for a SOAP reporting service. The first part is a set
 * of completion events whose add and remove accessors update their backing delegate fields with a
 * lock-free compare-and-swap loop. The second part is event-based asynchronous wrappers for
 * GetSystemPermissions, GetPermissions and LogonUser. Each public XxxAsync method lazily caches
 * three delegates and hands them to ClientBase.InvokeAsync, which calls OnBeginXxx with the packed
 * arguments, then OnEndXxx to turn the channel's response into an object array, and finally posts
 * OnXxxCompleted to raise the matching event. The explicit interface Begin/End methods forward to
 * the channel, while the private permission overloads build request objects and unwrap response
 * objects.
 */
namespace C1.LightSwitch.PdfViewer.ReportingService {
    using System;
    
    
    public partial class ReportingService2005SoapClient : System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>, C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap {
        
        /// <summary>
        /// Subscription point for ListExtensionsCompleted, backed by the listExtensionsCompleted
        /// field; the accessors replace the default compiler-generated ones with a lock-free update
        /// of that field.
        /// </summary>
        public event System.EventHandler<ListExtensionsCompletedEventArgs> ListExtensionsCompleted {
            add {
                // The incoming handler is copied once so every retry of the loop below combines
                // the same delegate.
                System.EventHandler<ListExtensionsCompletedEventArgs> inValue = value;
                System.EventHandler<ListExtensionsCompletedEventArgs> resVal;
                // Compare-and-swap retry loop. Snapshot the field, build a new combined delegate,
                // and publish it only if the field still equals the snapshot. Example: the field
                // holds [A] and B is being added; another thread adds C first, so the field
                // becomes [A, C]. CompareExchange then returns [A, C], which is not the snapshot
                // [A], so the loop re-reads and produces [A, C, B]. Neither subscription is lost.
                do {
                    // Fresh read on every pass; the loop ends only when this value was still
                    // current at the moment of the swap.
                    resVal = this.listExtensionsCompleted;
                } while ((System.Threading.Interlocked.CompareExchange(ref this.listExtensionsCompleted, 
                            ((System.EventHandler<ListExtensionsCompletedEventArgs>)(System.Delegate.Combine(resVal, inValue))), resVal) != resVal));
            }
            // Delegate.Remove drops the last occurrence of the handler from the invocation list.
            // If the handler is not subscribed, the same list comes back and the swap succeeds
            // without any change. Removing the only handler leaves the field null.
            remove {
                System.EventHandler<ListExtensionsCompletedEventArgs> inValue = value;
                System.EventHandler<ListExtensionsCompletedEventArgs> resVal;
                do {
                    // Same snapshot-and-retry rule as the add accessor, so a concurrent add is not
                    // overwritten by this removal.
                    resVal = this.listExtensionsCompleted;
                } while ((System.Threading.Interlocked.CompareExchange(ref this.listExtensionsCompleted, 
                            ((System.EventHandler<ListExtensionsCompletedEventArgs>)(System.Delegate.Remove(resVal, inValue))), resVal) != resVal));
            }
        }
        
        /// <summary>
        /// ListEventsCompleted uses the same lock-free accessor pattern on the listEventsCompleted
        /// field.
        /// </summary>
        public event System.EventHandler<ListEventsCompletedEventArgs> ListEventsCompleted {
            add {
                // The handler is captured once so each retry uses the same delegate.
                System.EventHandler<ListEventsCompletedEventArgs> inValue = value;
                System.EventHandler<ListEventsCompletedEventArgs> resVal;
                // Delegate.Combine with a null snapshot returns the new handler itself, so the
                // first subscriber simply becomes the field's value.
                do {
                    resVal = this.listEventsCompleted;
                } while ((System.Threading.Interlocked.CompareExchange(ref this.listEventsCompleted, 
                            ((System.EventHandler<ListEventsCompletedEventArgs>)(System.Delegate.Combine(resVal, inValue))), resVal) != resVal));
            }
            // Removal retries until no other thread changed listEventsCompleted between the read
            // and the swap.
            remove {
                System.EventHandler<ListEventsCompletedEventArgs> inValue = value;
                System.EventHandler<ListEventsCompletedEventArgs> resVal;
                do {
                    resVal = this.listEventsCompleted;
                } while ((System.Threading.Interlocked.CompareExchange(ref this.listEventsCompleted, 
                            ((System.EventHandler<ListEventsCompletedEventArgs>)(System.Delegate.Remove(resVal, inValue))), resVal) != resVal));
            }
        }
        
        /// <summary>
        /// FireEventCompleted carries plain AsyncCompletedEventArgs, so its subscribers see only
        /// error, cancellation and user state, with no result value.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> FireEventCompleted {
            add {
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> inValue = value;
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> resVal;
                // Loop repeats while CompareExchange reports that fireEventCompleted changed since
                // it was read.
                do {
                    resVal = this.fireEventCompleted;
                } while ((System.Threading.Interlocked.CompareExchange(ref this.fireEventCompleted, 
                            ((System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>)(System.Delegate.Combine(resVal, inValue))), resVal) != resVal));
            }
            // Removing a handler added twice takes out only its last copy; one copy stays
            // subscribed.
            remove {
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> inValue = value;
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> resVal;
                do {
                    resVal = this.fireEventCompleted;
                } while ((System.Threading.Interlocked.CompareExchange(ref this.fireEventCompleted, 
                            ((System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>)(System.Delegate.Remove(resVal, inValue))), resVal) != resVal));
            }
        }
        
        /// <summary>
        /// ListTasksCompleted keeps its subscribers in listTasksCompleted and updates them without
        /// a lock.
        /// </summary>
        public event System.EventHandler<ListTasksCompletedEventArgs> ListTasksCompleted {
            add {
                System.EventHandler<ListTasksCompletedEventArgs> inValue = value;
                System.EventHandler<ListTasksCompletedEventArgs> resVal;
                // Read, combine, conditional swap; on a lost race the combined delegate is
                // discarded and rebuilt from the newer value.
                do {
                    resVal = this.listTasksCompleted;
                } while ((System.Threading.Interlocked.CompareExchange(ref this.listTasksCompleted, 
                            ((System.EventHandler<ListTasksCompletedEventArgs>)(System.Delegate.Combine(resVal, inValue))), resVal) != resVal));
            }
            // Unsubscribing a handler that was never added leaves listTasksCompleted unchanged.
            remove {
                System.EventHandler<ListTasksCompletedEventArgs> inValue = value;
                System.EventHandler<ListTasksCompletedEventArgs> resVal;
                do {
                    resVal = this.listTasksCompleted;
                } while ((System.Threading.Interlocked.CompareExchange(ref this.listTasksCompleted, 
                            ((System.EventHandler<ListTasksCompletedEventArgs>)(System.Delegate.Remove(resVal, inValue))), resVal) != resVal));
            }
        }
        
        /// <summary>
        /// ListRolesCompleted follows the same compare-and-swap subscription scheme on
        /// listRolesCompleted.
        /// </summary>
        public event System.EventHandler<ListRolesCompletedEventArgs> ListRolesCompleted {
            add {
                System.EventHandler<ListRolesCompletedEventArgs> inValue = value;
                System.EventHandler<ListRolesCompletedEventArgs> resVal;
                // Delegates are immutable, so the combined list is a new object and readers
                // holding the old list are unaffected.
                do {
                    resVal = this.listRolesCompleted;
                } while ((System.Threading.Interlocked.CompareExchange(ref this.listRolesCompleted, 
                            ((System.EventHandler<ListRolesCompletedEventArgs>)(System.Delegate.Combine(resVal, inValue))), resVal) != resVal));
            }
            // Removal builds a new list as well; the old invocation list seen by a concurrent
            // reader stays intact.
            remove {
                System.EventHandler<ListRolesCompletedEventArgs> inValue = value;
                System.EventHandler<ListRolesCompletedEventArgs> resVal;
                do {
                    resVal = this.listRolesCompleted;
                } while ((System.Threading.Interlocked.CompareExchange(ref this.listRolesCompleted, 
                            ((System.EventHandler<ListRolesCompletedEventArgs>)(System.Delegate.Remove(resVal, inValue))), resVal) != resVal));
            }
        }
        
        /// <summary>
        /// CreateRoleCompleted reports completion through plain AsyncCompletedEventArgs with no
        /// result payload.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CreateRoleCompleted {
            add {
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> inValue = value;
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> resVal;
                // Retry until createRoleCompleted still equals the snapshot at swap time.
                do {
                    resVal = this.createRoleCompleted;
                } while ((System.Threading.Interlocked.CompareExchange(ref this.createRoleCompleted, 
                            ((System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>)(System.Delegate.Combine(resVal, inValue))), resVal) != resVal));
            }
            // The swap installs the reduced list, or null when the last handler goes.
            remove {
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> inValue = value;
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> resVal;
                do {
                    resVal = this.createRoleCompleted;
                } while ((System.Threading.Interlocked.CompareExchange(ref this.createRoleCompleted, 
                            ((System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>)(System.Delegate.Remove(resVal, inValue))), resVal) != resVal));
            }
        }
        
        /// <summary>
        /// DeleteRoleCompleted, backed by deleteRoleCompleted, with the same lock-free accessors.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteRoleCompleted {
            add {
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> inValue = value;
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> resVal;
                // Each pass re-reads deleteRoleCompleted so a concurrent change is folded in.
                do {
                    resVal = this.deleteRoleCompleted;
                } while ((System.Threading.Interlocked.CompareExchange(ref this.deleteRoleCompleted, 
                            ((System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>)(System.Delegate.Combine(resVal, inValue))), resVal) != resVal));
            }
            // Delegate.Remove leaves the list unchanged if the handler is absent, so the loop
            // still finishes in one pass when there is no contention.
            remove {
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> inValue = value;
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> resVal;
                do {
                    resVal = this.deleteRoleCompleted;
                } while ((System.Threading.Interlocked.CompareExchange(ref this.deleteRoleCompleted, 
                            ((System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>)(System.Delegate.Remove(resVal, inValue))), resVal) != resVal));
            }
        }
        
        /// <summary>
        /// GetRolePropertiesCompleted has its own typed event-args class, distinct from the
        /// AsyncCompletedEventArgs events.
        /// </summary>
        public event System.EventHandler<GetRolePropertiesCompletedEventArgs> GetRolePropertiesCompleted {
            add {
                System.EventHandler<GetRolePropertiesCompletedEventArgs> inValue = value;
                System.EventHandler<GetRolePropertiesCompletedEventArgs> resVal;
                // Combine and conditional swap on getRolePropertiesCompleted, retried on
                // contention.
                do {
                    resVal = this.getRolePropertiesCompleted;
                } while ((System.Threading.Interlocked.CompareExchange(ref this.getRolePropertiesCompleted, 
                            ((System.EventHandler<GetRolePropertiesCompletedEventArgs>)(System.Delegate.Combine(resVal, inValue))), resVal) != resVal));
            }
            // Removal from getRolePropertiesCompleted uses the same retry rule.
            remove {
                System.EventHandler<GetRolePropertiesCompletedEventArgs> inValue = value;
                System.EventHandler<GetRolePropertiesCompletedEventArgs> resVal;
                do {
                    resVal = this.getRolePropertiesCompleted;
                } while ((System.Threading.Interlocked.CompareExchange(ref this.getRolePropertiesCompleted, 
                            ((System.EventHandler<GetRolePropertiesCompletedEventArgs>)(System.Delegate.Remove(resVal, inValue))), resVal) != resVal));
            }
        }
        
        /// <summary>
        /// SetRolePropertiesCompleted signals completion only, through AsyncCompletedEventArgs.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetRolePropertiesCompleted {
            add {
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> inValue = value;
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> resVal;
                // Snapshot of setRolePropertiesCompleted taken on each attempt.
                do {
                    resVal = this.setRolePropertiesCompleted;
                } while ((System.Threading.Interlocked.CompareExchange(ref this.setRolePropertiesCompleted, 
                            ((System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>)(System.Delegate.Combine(resVal, inValue))), resVal) != resVal));
            }
            // Unsubscribe loop; null results when the last handler is removed.
            remove {
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> inValue = value;
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> resVal;
                do {
                    resVal = this.setRolePropertiesCompleted;
                } while ((System.Threading.Interlocked.CompareExchange(ref this.setRolePropertiesCompleted, 
                            ((System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>)(System.Delegate.Remove(resVal, inValue))), resVal) != resVal));
            }
        }
        
        /// <summary>
        /// GetSystemPoliciesCompleted stores handlers in getSystemPoliciesCompleted and uses a
        /// typed event-args class.
        /// </summary>
        public event System.EventHandler<GetSystemPoliciesCompletedEventArgs> GetSystemPoliciesCompleted {
            add {
                System.EventHandler<GetSystemPoliciesCompletedEventArgs> inValue = value;
                System.EventHandler<GetSystemPoliciesCompletedEventArgs> resVal;
                // Loop exits once CompareExchange returns the snapshot, meaning the swap took
                // effect.
                do {
                    resVal = this.getSystemPoliciesCompleted;
                } while ((System.Threading.Interlocked.CompareExchange(ref this.getSystemPoliciesCompleted, 
                            ((System.EventHandler<GetSystemPoliciesCompletedEventArgs>)(System.Delegate.Combine(resVal, inValue))), resVal) != resVal));
            }
            // Removal mirrors the add loop but uses Delegate.Remove.
            remove {
                System.EventHandler<GetSystemPoliciesCompletedEventArgs> inValue = value;
                System.EventHandler<GetSystemPoliciesCompletedEventArgs> resVal;
                do {
                    resVal = this.getSystemPoliciesCompleted;
                } while ((System.Threading.Interlocked.CompareExchange(ref this.getSystemPoliciesCompleted, 
                            ((System.EventHandler<GetSystemPoliciesCompletedEventArgs>)(System.Delegate.Remove(resVal, inValue))), resVal) != resVal));
            }
        }
        
        /// <summary>
        /// SetSystemPoliciesCompleted uses AsyncCompletedEventArgs, so it carries no returned data.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetSystemPoliciesCompleted {
            add {
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> inValue = value;
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> resVal;
                // Conditional publish on setSystemPoliciesCompleted, retried when another thread
                // changed the field first.
                do {
                    resVal = this.setSystemPoliciesCompleted;
                } while ((System.Threading.Interlocked.CompareExchange(ref this.setSystemPoliciesCompleted, 
                            ((System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>)(System.Delegate.Combine(resVal, inValue))), resVal) != resVal));
            }
            // Removing the same handler twice from a single subscription leaves the list unchanged
            // on the second call.
            remove {
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> inValue = value;
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> resVal;
                do {
                    resVal = this.setSystemPoliciesCompleted;
                } while ((System.Threading.Interlocked.CompareExchange(ref this.setSystemPoliciesCompleted, 
                            ((System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>)(System.Delegate.Remove(resVal, inValue))), resVal) != resVal));
            }
        }
        
        /// <summary>
        /// GetPoliciesCompleted follows the same lock-free subscription pattern on
        /// getPoliciesCompleted.
        /// </summary>
        public event System.EventHandler<GetPoliciesCompletedEventArgs> GetPoliciesCompleted {
            add {
                System.EventHandler<GetPoliciesCompletedEventArgs> inValue = value;
                System.EventHandler<GetPoliciesCompletedEventArgs> resVal;
                // Read, combine and swap; a failed swap means another thread won, so the loop
                // rebuilds from the newer list.
                do {
                    resVal = this.getPoliciesCompleted;
                } while ((System.Threading.Interlocked.CompareExchange(ref this.getPoliciesCompleted, 
                            ((System.EventHandler<GetPoliciesCompletedEventArgs>)(System.Delegate.Combine(resVal, inValue))), resVal) != resVal));
            }
            // Unsubscribe loop for getPoliciesCompleted.
            remove {
                System.EventHandler<GetPoliciesCompletedEventArgs> inValue = value;
                System.EventHandler<GetPoliciesCompletedEventArgs> resVal;
                do {
                    resVal = this.getPoliciesCompleted;
                } while ((System.Threading.Interlocked.CompareExchange(ref this.getPoliciesCompleted, 
                            ((System.EventHandler<GetPoliciesCompletedEventArgs>)(System.Delegate.Remove(resVal, inValue))), resVal) != resVal));
            }
        }
        
        /// <summary>
        /// SetPoliciesCompleted reports only completion status through AsyncCompletedEventArgs.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetPoliciesCompleted {
            add {
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> inValue = value;
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> resVal;
                // Snapshot, combine and compare on setPoliciesCompleted.
                do {
                    resVal = this.setPoliciesCompleted;
                } while ((System.Threading.Interlocked.CompareExchange(ref this.setPoliciesCompleted, 
                            ((System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>)(System.Delegate.Combine(resVal, inValue))), resVal) != resVal));
            }
            // Removal leaves setPoliciesCompleted null once no handlers remain.
            remove {
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> inValue = value;
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> resVal;
                do {
                    resVal = this.setPoliciesCompleted;
                } while ((System.Threading.Interlocked.CompareExchange(ref this.setPoliciesCompleted, 
                            ((System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>)(System.Delegate.Remove(resVal, inValue))), resVal) != resVal));
            }
        }
        
        /// <summary>
        /// InheritParentSecurityCompleted is backed by inheritParentSecurityCompleted and uses
        /// AsyncCompletedEventArgs.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> InheritParentSecurityCompleted {
            add {
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> inValue = value;
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> resVal;
                // Retry until the swap lands on an unchanged field.
                do {
                    resVal = this.inheritParentSecurityCompleted;
                } while ((System.Threading.Interlocked.CompareExchange(ref this.inheritParentSecurityCompleted, 
                            ((System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>)(System.Delegate.Combine(resVal, inValue))), resVal) != resVal));
            }
            // Same snapshot-and-retry removal.
            remove {
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> inValue = value;
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> resVal;
                do {
                    resVal = this.inheritParentSecurityCompleted;
                } while ((System.Threading.Interlocked.CompareExchange(ref this.inheritParentSecurityCompleted, 
                            ((System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>)(System.Delegate.Remove(resVal, inValue))), resVal) != resVal));
            }
        }
        
        /// <summary>
        /// OpenCompleted is backed by openCompleted and carries plain AsyncCompletedEventArgs.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> OpenCompleted {
            add {
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> inValue = value;
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> resVal;
                // Compare-and-swap add on openCompleted.
                do {
                    resVal = this.openCompleted;
                } while ((System.Threading.Interlocked.CompareExchange(ref this.openCompleted, 
                            ((System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>)(System.Delegate.Combine(resVal, inValue))), resVal) != resVal));
            }
            // Compare-and-swap remove on openCompleted.
            remove {
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> inValue = value;
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> resVal;
                do {
                    resVal = this.openCompleted;
                } while ((System.Threading.Interlocked.CompareExchange(ref this.openCompleted, 
                            ((System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>)(System.Delegate.Remove(resVal, inValue))), resVal) != resVal));
            }
        }
        
        /// <summary>
        /// CloseCompleted is backed by closeCompleted, with AsyncCompletedEventArgs.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CloseCompleted {
            add {
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> inValue = value;
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> resVal;
                // Compare-and-swap add on closeCompleted.
                do {
                    resVal = this.closeCompleted;
                } while ((System.Threading.Interlocked.CompareExchange(ref this.closeCompleted, 
                            ((System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>)(System.Delegate.Combine(resVal, inValue))), resVal) != resVal));
            }
            // Compare-and-swap remove on closeCompleted; removing an absent handler has no effect.
            remove {
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> inValue = value;
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> resVal;
                do {
                    resVal = this.closeCompleted;
                } while ((System.Threading.Interlocked.CompareExchange(ref this.closeCompleted, 
                            ((System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>)(System.Delegate.Remove(resVal, inValue))), resVal) != resVal));
            }
        }
        
        /// <summary>
        /// Explicit interface implementation that passes the request message straight to the
        /// channel; it is visible only through the interface type.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.BeginGetSystemPermissions(C1.LightSwitch.PdfViewer.ReportingService.GetSystemPermissionsRequest request, System.AsyncCallback callback, object asyncState) {
            // The callback and asyncState given here are handed to the channel, which invokes the
            // callback when the reply arrives.
            return base.Channel.BeginGetSystemPermissions(request, callback, asyncState);
        }
        
        /// <summary>
        /// Convenience overload used by OnBeginGetSystemPermissions; it wraps the call in a request
        /// message.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetSystemPermissions(System.AsyncCallback callback, object asyncState) {
            // The request is sent with no properties set, because this operation takes no
            // arguments.
            C1.LightSwitch.PdfViewer.ReportingService.GetSystemPermissionsRequest inValue = new C1.LightSwitch.PdfViewer.ReportingService.GetSystemPermissionsRequest();
            // The cast to the interface is needed to reach the explicit implementation above,
            // because explicit members cannot be called through this directly.
            return ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).BeginGetSystemPermissions(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Explicit interface End method; it completes the channel call and returns the whole
        /// response message.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        C1.LightSwitch.PdfViewer.ReportingService.GetSystemPermissionsResponse C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.EndGetSystemPermissions(System.IAsyncResult result) {
            return base.Channel.EndGetSystemPermissions(result);
        }
        
        /// <summary>
        /// Private unwrapping overload: it completes the call through the interface and returns
        /// only the Permissions array from the response.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private string[] EndGetSystemPermissions(System.IAsyncResult result) {
            // Faults raised by the service surface here when the channel's End method is called,
            // not at Begin time.
            C1.LightSwitch.PdfViewer.ReportingService.GetSystemPermissionsResponse retVal = ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).EndGetSystemPermissions(result);
            return retVal.Permissions;
        }
        
        /// <summary>
        /// Adapter with the BeginOperationDelegate signature; inValues is ignored because
        /// InvokeAsync is given null arguments for this operation.
        /// </summary>
        private System.IAsyncResult OnBeginGetSystemPermissions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetSystemPermissions(callback, asyncState);
        }
        
        /// <summary>
        /// Adapter with the EndOperationDelegate signature. It packs the permission array into a
        /// single-element object array, so e.Results[0] holds the string array when the completion
        /// handler runs.
        /// </summary>
        private object[] OnEndGetSystemPermissions(System.IAsyncResult result) {
            string[] retVal = this.EndGetSystemPermissions(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Completion callback posted by InvokeAsync. If nobody subscribed to the event, the result
        /// is dropped.
        /// </summary>
        private void OnGetSystemPermissionsCompleted(object state) {
            if ((this.getSystemPermissionsCompleted != null)) {
                // InvokeAsync passes its completion data as the state object, so this cast matches
                // what ClientBase supplies.
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                // Results, error, cancellation flag and user state are copied into the typed args
                // so subscribers can read the permissions.
                this.getSystemPermissionsCompleted(this, new GetSystemPermissionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload with no user state; completion handlers then see a null UserState.
        /// </summary>
        public void GetSystemPermissionsAsync() {
            this.GetSystemPermissionsAsync(null);
        }
        
        /// <summary>
        /// Starts the call without blocking; the outcome is delivered only through the completion
        /// event.
        /// </summary>
        public void GetSystemPermissionsAsync(object userState) {
            // All three delegates are created on first use and then reused by later calls, which
            // avoids allocating per call.
            if ((this.onBeginGetSystemPermissionsDelegate == null)) {
                this.onBeginGetSystemPermissionsDelegate = new BeginOperationDelegate(this.OnBeginGetSystemPermissions);
            }
            if ((this.onEndGetSystemPermissionsDelegate == null)) {
                this.onEndGetSystemPermissionsDelegate = new EndOperationDelegate(this.OnEndGetSystemPermissions);
            }
            if ((this.onGetSystemPermissionsCompletedDelegate == null)) {
                this.onGetSystemPermissionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetSystemPermissionsCompleted);
            }
            // Arguments are null because the operation has no inputs; OnBeginGetSystemPermissions
            // does not read them.
            base.InvokeAsync(this.onBeginGetSystemPermissionsDelegate, null, this.onEndGetSystemPermissionsDelegate, this.onGetSystemPermissionsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit interface Begin for GetPermissions; it forwards the prepared request to the
        /// channel unchanged.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.BeginGetPermissions(C1.LightSwitch.PdfViewer.ReportingService.GetPermissionsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetPermissions(request, callback, asyncState);
        }
        
        /// <summary>
        /// Private overload that turns the item path argument into a request message.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetPermissions(string Item, System.AsyncCallback callback, object asyncState) {
            C1.LightSwitch.PdfViewer.ReportingService.GetPermissionsRequest inValue = new C1.LightSwitch.PdfViewer.ReportingService.GetPermissionsRequest();
            // Item is the only field set on the request; the value is passed on as given, even if
            // it is null.
            inValue.Item = Item;
            // Cast to the interface so the explicit Begin implementation is invoked.
            return ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).BeginGetPermissions(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Explicit interface End; it returns the full response message from the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        C1.LightSwitch.PdfViewer.ReportingService.GetPermissionsResponse C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.EndGetPermissions(System.IAsyncResult result) {
            return base.Channel.EndGetPermissions(result);
        }
        
        /// <summary>
        /// Unwraps the response so callers get just the string array of permissions.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private string[] EndGetPermissions(System.IAsyncResult result) {
            C1.LightSwitch.PdfViewer.ReportingService.GetPermissionsResponse retVal = ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).EndGetPermissions(result);
            return retVal.Permissions;
        }
        
        /// <summary>
        /// The item comes from index 0 of the argument array, matching the single-element array
        /// that GetPermissionsAsync builds.
        /// </summary>
        private System.IAsyncResult OnBeginGetPermissions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // If the array were built with a different element type, this cast would throw when
            // the call starts.
            string Item = ((string)(inValues[0]));
            return this.BeginGetPermissions(Item, callback, asyncState);
        }
        
        /// <summary>
        /// The result is wrapped as a one-element array, which becomes e.Results for the completion
        /// event args.
        /// </summary>
        private object[] OnEndGetPermissions(System.IAsyncResult result) {
            string[] retVal = this.EndGetPermissions(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetPermissions completion only when at least one handler is subscribed.
        /// </summary>
        private void OnGetPermissionsCompleted(object state) {
            if ((this.getPermissionsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                // The typed args expose the permissions from Results, along with any error or
                // cancellation.
                this.getPermissionsCompleted(this, new GetPermissionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Convenience overload that passes a null user state.
        /// </summary>
        public void GetPermissionsAsync(string Item) {
            this.GetPermissionsAsync(Item, null);
        }
        
        /// <summary>
        /// The userState lets a caller match each completion to the request that started it, for
        /// example when several items are queried concurrently.
        /// </summary>
        public void GetPermissionsAsync(string Item, object userState) {
            // The delegates are cached lazily, as for GetSystemPermissions.
            if ((this.onBeginGetPermissionsDelegate == null)) {
                this.onBeginGetPermissionsDelegate = new BeginOperationDelegate(this.OnBeginGetPermissions);
            }
            if ((this.onEndGetPermissionsDelegate == null)) {
                this.onEndGetPermissionsDelegate = new EndOperationDelegate(this.OnEndGetPermissions);
            }
            if ((this.onGetPermissionsCompletedDelegate == null)) {
                this.onGetPermissionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetPermissionsCompleted);
            }
            // The item is packed as the only element; OnBeginGetPermissions unpacks it by
            // position.
            base.InvokeAsync(this.onBeginGetPermissionsDelegate, new object[] {
                        Item}, this.onEndGetPermissionsDelegate, this.onGetPermissionsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.BeginLogonUser(string userName, string password, string authority, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLogonUser(userName, password, authority, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.EndLogonUser(System.IAsyncResult result) {
            base.Channel.EndLogonUser(result);
        }
        
        /// <summary>
        /// Unpacks credentials by position, so the order userName, password, authority must match
        /// the array built in LogonUserAsync.
        /// </summary>
        private System.IAsyncResult OnBeginLogonUser(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string userName = ((string)(inValues[0]));
            string password = ((string)(inValues[1]));
            string authority = ((string)(inValues[2]));
            // Calls the explicit interface Begin directly, since there is no private convenience
            // overload for this operation.
            return ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).BeginLogonUser(userName, password, authority, callback, asyncState);
        }
        
        /// <summary>
        /// The End call is made so that the operation completes and faults propagate.
        /// </summary>
        private object[] OnEndLogonUser(System.IAsyncResult result) {
            ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).EndLogonUser(result);
            // Null is returned because the operation yields no result values.
            return null;
        }
        
        /// <summary>
        /// Completion is reported with plain AsyncCompletedEventArgs, since there are no results to
        /// expose.
        /// </summary>
        private void OnLogonUserCompleted(object state) {
            if ((this.logonUserCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                // Subscribers should check Error to tell whether the logon succeeded.
                this.logonUserCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload without user state; it forwards to the full overload with null.
        /// </summary>
        public void LogonUserAsync(string userName, string password, string authority) {
            this.LogonUserAsync(userName, password, authority, null);
        }
        
        /// <summary>
        /// Queues the logon through InvokeAsync and returns at once; the outcome arrives only
        /// through the completion event.
        /// </summary>
        public void LogonUserAsync(string userName, string password, string authority, object userState) {
            // The three delegates are created once on first use and reused afterwards.
            if ((this.onBeginLogonUserDelegate == null)) {
                this.onBeginLogonUserDelegate = new BeginOperationDelegate(this.OnBeginLogonUser);
            }
            if ((this.onEndLogonUserDelegate == null)) {
                this.onEndLogonUserDelegate = new EndOperationDelegate(this.OnEndLogonUser);
            }
            if ((this.onLogonUserCompletedDelegate == null)) {
                this.onLogonUserCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLogonUserCompleted);
            }
            // The argument order here defines the indexes read back in OnBeginLogonUser;
            // reordering either side would swap the credential fields.
            base.InvokeAsync(this.onBeginLogonUserDelegate, new object[] {
                        userName,
                        password,
                        authority}, this.onEndLogonUserDelegate, this.onLogonUserCompletedDelegate, userState);
        }
    }
}
