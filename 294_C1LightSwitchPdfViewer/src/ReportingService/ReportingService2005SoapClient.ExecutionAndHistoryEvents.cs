namespace C1.LightSwitch.PdfViewer.ReportingService {
    using System;
    
    
    public partial class ReportingService2005SoapClient : System.ServiceModel.ClientBase<ReportingService2005Soap>, ReportingService2005Soap {
        
        /// <remarks/>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetExecutionOptionsCompleted;
        
        /// <remarks/>
        public event System.EventHandler<GetExecutionOptionsCompletedEventArgs> GetExecutionOptionsCompleted;
        
        /// <remarks/>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetCacheOptionsCompleted;
        
        /// <remarks/>
        public event System.EventHandler<GetCacheOptionsCompletedEventArgs> GetCacheOptionsCompleted;
        
        /// <remarks/>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> UpdateReportExecutionSnapshotCompleted;
        
        /// <remarks/>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> FlushCacheCompleted;
        
        /// <remarks/>
        public event System.EventHandler<ListJobsCompletedEventArgs> ListJobsCompleted;
        
        /// <remarks/>
        public event System.EventHandler<CancelJobCompletedEventArgs> CancelJobCompleted;
        
        /// <remarks/>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CreateDataSourceCompleted;
        
        /// <remarks/>
        public event System.EventHandler<GetDataSourceContentsCompletedEventArgs> GetDataSourceContentsCompleted;
        
        /// <remarks/>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetDataSourceContentsCompleted;
        
        /// <remarks/>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> EnableDataSourceCompleted;
        
        /// <remarks/>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DisableDataSourceCompleted;
        
        /// <remarks/>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetItemDataSourcesCompleted;
        
        /// <remarks/>
        public event System.EventHandler<GetItemDataSourcesCompletedEventArgs> GetItemDataSourcesCompleted;
        
        /// <remarks/>
        public event System.EventHandler<GetItemDataSourcePromptsCompletedEventArgs> GetItemDataSourcePromptsCompleted;
        
        /// <remarks/>
        public event System.EventHandler<CreateReportHistorySnapshotCompletedEventArgs> CreateReportHistorySnapshotCompleted;
        
        /// <remarks/>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetReportHistoryOptionsCompleted;
        
        /// <remarks/>
        public event System.EventHandler<GetReportHistoryOptionsCompletedEventArgs> GetReportHistoryOptionsCompleted;
        
        /// <remarks/>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetReportHistoryLimitCompleted;
        
        /// <remarks/>
        public event System.EventHandler<GetReportHistoryLimitCompletedEventArgs> GetReportHistoryLimitCompleted;
        
        /// <remarks/>
        public event System.EventHandler<ListReportHistoryCompletedEventArgs> ListReportHistoryCompleted;
    }
}
