/*
 * Part of the reporting service SOAP client that exposes completion events for asynchronous
 * system-property, item, folder, report, resource, parameter, linked-report and render-resource
 * operations. Each event has explicit add and remove accessors that combine or remove the
 * subscriber's handler on its own member, dy through eu, in declaration order. Some events carry a
 * specific completed-args type, while the rest use the plain AsyncCompletedEventArgs, which gives
 * only error, cancellation and user state.
 */
namespace C1.LightSwitch.PdfViewer.ReportingService {
    public partial class ReportingService2005SoapClient : System.ServiceModel.ClientBase<ReportingService2005Soap>, ReportingService2005Soap {
        
        /// <summary>
        /// Subscribing the same handler twice adds it twice to dy, so it runs twice per completion,
        /// and one removal drops only its last occurrence.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ExecuteBatchCompleted {
            add { dy += value; }
            // Removing a handler that was never added leaves dy unchanged and throws nothing.
            remove { dy -= value; }
        }
        
        public event System.EventHandler<GetSystemPropertiesCompletedEventArgs> GetSystemPropertiesCompleted {
            add { dz += value; }
            remove { dz -= value; }
        }
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetSystemPropertiesCompleted {
            add { ea += value; }
            remove { ea -= value; }
        }
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteItemCompleted {
            add { eb += value; }
            remove { eb -= value; }
        }
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> MoveItemCompleted {
            add { ec += value; }
            remove { ec -= value; }
        }
        
        /// <summary>
        /// Each event uses a separate delegate member, so a handler attached here is not invoked
        /// when ListDependentItemsCompleted or any other operation completes.
        /// </summary>
        public event System.EventHandler<ListChildrenCompletedEventArgs> ListChildrenCompleted {
            add { ed += value; }
            remove { ed -= value; }
        }
        
        public event System.EventHandler<ListDependentItemsCompletedEventArgs> ListDependentItemsCompleted {
            add { ee += value; }
            remove { ee -= value; }
        }
        
        public event System.EventHandler<GetPropertiesCompletedEventArgs> GetPropertiesCompleted {
            add { ef += value; }
            remove { ef -= value; }
        }
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetPropertiesCompleted {
            add { eg += value; }
            remove { eg -= value; }
        }
        
        public event System.EventHandler<GetItemTypeCompletedEventArgs> GetItemTypeCompleted {
            add { eh += value; }
            remove { eh -= value; }
        }

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CreateFolderCompleted {
            add { ei += value; }
            remove { ei -= value; }
        }

        /// <summary>
        /// CreateReportCompleted uses its own args type, while CreateFolderCompleted and
        /// CreateResourceCompleted use the plain AsyncCompletedEventArgs, so handlers for these
        /// creation events have different signatures.
        /// </summary>
        public event System.EventHandler<CreateReportCompletedEventArgs> CreateReportCompleted {
            add { ej += value; }
            remove { ej -= value; }
        }
        
        public event System.EventHandler<GetReportDefinitionCompletedEventArgs> GetReportDefinitionCompleted {
            add { ek += value; }
            remove { ek -= value; }
        }
        
        public event System.EventHandler<SetReportDefinitionCompletedEventArgs> SetReportDefinitionCompleted {
            add { el += value; }
            remove { el -= value; }
        }
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CreateResourceCompleted {
            add { em += value; }
            remove { em -= value; }
        }

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetResourceContentsCompleted {
            add { en += value; }
            remove { en -= value; }
        }
        
        public event System.EventHandler<GetResourceContentsCompletedEventArgs> GetResourceContentsCompleted {
            add { eo += value; }
            remove { eo -= value; }
        }
        
        public event System.EventHandler<GetReportParametersCompletedEventArgs> GetReportParametersCompleted {
            add { ep += value; }
            remove { ep -= value; }
        }
        
        /// <summary>
        /// Paired operations do not share an event: GetReportParametersCompleted keeps its handlers
        /// in ep and SetReportParametersCompleted in eq, so code that needs both completions must
        /// subscribe to each.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetReportParametersCompleted {
            add { eq += value; }
            remove { eq -= value; }
        }

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CreateLinkedReportCompleted {
            add { er += value; }
            remove { er -= value; }
        }
        
        public event System.EventHandler<GetReportLinkCompletedEventArgs> GetReportLinkCompleted {
            add { es += value; }
            remove { es -= value; }
        }
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetReportLinkCompleted {
            add { et += value; }
            remove { et -= value; }
        }

        /// <summary>
        /// Adding a null handler leaves eu as it was, because combining a delegate with null
        /// returns the other delegate.
        /// </summary>
        public event System.EventHandler<GetRenderResourceCompletedEventArgs> GetRenderResourceCompleted {
            add { eu += value; }
            remove { eu -= value; }
        }
    }
}
