// Written from the callers (371's and 476's BraneLia override and call these members; 572's XAML BeldaTorSource keeps
// the same shape): the document source's state, its generation, its pages and its export. One operation runs at a
// time; the asynchronous forms run the synchronous one on a task.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using C1.Win.BeldaTor.Export;

namespace C1.Win.BeldaTor
{
    /// <summary>What a document source is doing.</summary>
    public enum BeldaTorSourceBusyState
    {
        Ready,
        Generating,
        Exporting,
        Printing,
        /// <summary>Before the generation proper (the report's data is opened).</summary>
        Preparing,
        /// <summary>The report's names of the generating and printing states.</summary>
        Rendering = Generating,
        Render = Generating,
        Print = Printing,
    }

    /// <summary>How serious a logged event of an operation is.</summary>
    public enum LogEntrySeverity
    {
        Info,
        Warning,
        Error,
    }

    /// <summary>A logged event of an operation: its severity, its message and the exception, if any.</summary>
    public class LogEntry
    {
        public LogEntry(LogEntrySeverity severity, string message, Exception exception)
        {
            Severity = severity;
            Message = message;
            Exception = exception;
        }

        public LogEntrySeverity Severity { get; private set; }
        public string Message { get; private set; }
        public Exception Exception { get; private set; }

        public override string ToString() { return Severity + ": " + Message; }
    }

    /// <summary>The pages that were added: the first one's index and their number.</summary>
    public class PagesLoadedEventArgs : EventArgs
    {
        public PagesLoadedEventArgs(int startIndex, int count)
        {
            StartIndex = startIndex;
            Count = count;
        }

        public int StartIndex { get; private set; }
        public int Count { get; private set; }
    }

    /// <summary>An asynchronous operation of a document source with its progress (the shape of WinRT's interface of that name).</summary>
    public interface IAsyncActionWithProgress<TProgress>
    {
        /// <summary>The last progress reported.</summary>
        TProgress Progress { get; }
        /// <summary>Asks the operation to stop.</summary>
        void Cancel();
        /// <summary>The running operation.</summary>
        Task AsTask();
    }

    /// <summary>A parameter whose value failed the check, with the reason.</summary>
    public class ParameterValidationError
    {
        public ParameterValidationError(Parameter parameter, object value, string errorMessage)
        {
            Parameter = parameter;
            Value = value;
            ErrorMessage = errorMessage;
        }

        public Parameter Parameter { get; private set; }
        public object Value { get; private set; }
        public string ErrorMessage { get; private set; }
    }

    /// <summary>An error of a document source's operation.</summary>
    public class BeldaTorSourceException : Exception
    {
        public BeldaTorSourceException(string message) : base(message) { }
        public BeldaTorSourceException(string message, Exception innerException) : base(message, innerException) { }
    }

    partial class BeldaTorSource : IExecutionContext, IC1PageOwner
    {
        readonly object _syncObject = new object();
        BeldaTorSourceBusyState _busyState;
        int _pageCount;
        bool _dirty = true;
        CancellationTokenSource _cancel = new CancellationTokenSource();
        readonly List<LogEntry> _log = new List<LogEntry>();
        bool _paginated;

        /// <summary>Sets the source's state to its defaults; the constructor calls it first.</summary>
        protected virtual void Init()
        {
            _parameters = CreateParametersCollection();
            _busyState = BeldaTorSourceBusyState.Ready;
            _paginated = GetDefPaginated();
        }

        internal virtual bool GetDefPaginated()
        {
            return true;
        }

        /// <summary>Whether the document is generated as pages (else as one continuous page).</summary>
        public bool Paginated
        {
            get { return _paginated; }
            set { _paginated = value; }
        }

        /// <summary>Logs an event of the running operation; the message is formatted with the arguments.</summary>
        internal void AddToLog(LogEntrySeverity severity, string message, params object[] args)
        {
            _log.Add(new LogEntry(severity, args == null || args.Length == 0 ? message : string.Format(message, args), null));
        }

        internal void AddToLog(Exception ex)
        {
            _log.Add(new LogEntry(ex is OperationCanceledException ? LogEntrySeverity.Warning : LogEntrySeverity.Error, ex.Message, ex));
        }

        /// <summary>Sets the page count to none, raising PageCountChanged if there were pages.</summary>
        internal void ResetPageCount()
        {
            SetPageCount(0);
        }

        /// <summary>Raises PageCountChanged (after PageCount was changed directly).</summary>
        internal void FirePageCountChanged()
        {
            OnPageCountChanged();
        }

        public event EventHandler<PagesLoadedEventArgs> PagesLoaded;

        protected virtual void OnPagesLoaded(int startIndex, int count)
        {
            var h = PagesLoaded;
            if (h != null) h(this, new PagesLoadedEventArgs(startIndex, count));
        }

        internal object SyncObject { get { return _syncObject; } }

        /// <summary>The events of the last operation (a cancelled generation is logged, not thrown).</summary>
        public IList<LogEntry> Log { get { return _log; } }

        public event LongOperationEventHandler LongOperation;
        public event EventHandler PageCountChanged;
        public event EventHandler BusyStateChanged;
        public event EventHandler<AsyncCompletedEventArgs> GenerateCompleted;
        public event EventHandler<AsyncCompletedEventArgs> ExportCompleted;

        /// <summary>Raises LongOperation; false when a handler cancels an operation that can be cancelled.</summary>
        protected internal virtual bool OnLongOperation(double complete, bool canCancel)
        {
            if (_cancel.IsCancellationRequested && canCancel)
                return false;
            var handler = LongOperation;
            if (handler == null)
                return true;
            var e = new LongOperationEventArgs(complete, canCancel);
            handler(this, e);
            return !e.CanCancel || !e.Cancel;
        }

        CancellationToken IExecutionContext.CancellationToken { get { return _cancel.Token; } }

        bool IExecutionContext.OnLongOperation(double complete, bool canCancel)
        {
            return OnLongOperation(complete, canCancel);
        }

        protected virtual void OnPageCountChanged()
        {
            var h = PageCountChanged;
            if (h != null) h(this, EventArgs.Empty);
        }

        protected virtual void OnBusyStateChanged()
        {
            var h = BusyStateChanged;
            if (h != null) h(this, EventArgs.Empty);
        }

        protected virtual void OnGenerateCompleted(Exception exception)
        {
            var h = GenerateCompleted;
            if (h != null) h(this, new AsyncCompletedEventArgs(exception, exception is OperationCanceledException, null));
        }

        protected virtual void OnExportCompleted(ExportFilter exporter, Exception exception)
        {
            var h = ExportCompleted;
            if (h != null) h(this, new AsyncCompletedEventArgs(exception, exception is OperationCanceledException, exporter));
        }

        /// <summary>What the source is doing now.</summary>
        public BeldaTorSourceBusyState BusyState
        {
            get { return _busyState; }
            internal set
            {
                if (_busyState == value) return;
                _busyState = value;
                OnBusyStateChanged();
            }
        }

        public bool IsBusy { get { return _busyState != BeldaTorSourceBusyState.Ready; } }

        /// <summary>The number of pages generated so far.</summary>
        public int PageCount
        {
            get { return _pageCount; }
            protected set { _pageCount = value; }
        }

        /// <summary>Whether the document must be generated again.</summary>
        public bool Dirty
        {
            get { return _dirty; }
            internal set { _dirty = value; }
        }

        /// <summary>Sets the page count and raises PageCountChanged when it changes.</summary>
        internal void SetPageCount(int count)
        {
            if (_pageCount == count) return;
            _pageCount = count;
            OnPageCountChanged();
        }

        public virtual string DocumentName { get { return null; } }
        public virtual BeldaTor Document { get { return null; } }
        public virtual C1PageSettings PageSettings { get; set; }
        public virtual NetworkCredential Credential { get; set; }

        /// <summary>The formats the source exports to.</summary>
        public virtual ExportProvider[] SupportedExportProviders
        {
            get { return new ExportProvider[] { ExportProvider.PdfExportProvider, ExportProvider.HtmlExportProvider, ExportProvider.PngExportProvider }; }
        }

        internal virtual void InternalClearContent() { }
        internal virtual void InternalGenerate(IExecutionContext context) { }
        internal virtual void InternalValidateParameters(List<ParameterValidationError> errors, IExecutionContext context) { }

        /// <summary>Writes the generated pages through the filter.</summary>
        internal virtual void InternalExport(ExportFilter exporter, IExecutionContext context)
        {
            exporter.Document = Document;
            var pages = new List<C1Page>();
            for (int i = 0; i < PageCount; i++)
                pages.Add(InternalGetPage(i, context));
            exporter.Pages = pages;
            exporter.Export(context);
        }

        internal virtual C1Page InternalGetPage(int pageIndex, IExecutionContext context)
        {
            return GetLoadedPage(pageIndex);
        }

        internal virtual C1BookmarkPosition InternalGetLinkTargetPosition(C1LinkTargetBase linkTarget, IExecutionContext context)
        {
            return null;
        }

        internal virtual void InternalSetupExporter(ExportFilter exporter) { }

        /// <summary>The page if it is generated, else null.</summary>
        public virtual C1Page GetLoadedPage(int pageIndex)
        {
            return null;
        }

        /// <summary>The page as a metafile (null here: the library draws pages through C1Graphics).</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void GetPageMetafile(int pageIndex, out Metafile metafile, out bool disposeMetafile)
        {
            metafile = null;
            disposeMetafile = false;
        }

        public virtual bool IsGenerateAllowed()
        {
            return _busyState == BeldaTorSourceBusyState.Ready;
        }

        /// <summary>Checks that no operation runs, then marks the source as generating with no pages.</summary>
        internal virtual void BeginGenerate()
        {
            if (!IsGenerateAllowed())
                throw new InvalidOperationException();
            _log.Clear();
            if (_cancel.IsCancellationRequested)
                _cancel = new CancellationTokenSource();
            BusyState = BeldaTorSourceBusyState.Generating;
            SetPageCount(0);
        }

        /// <summary>Generates the document; a cancelled generation is logged and returns.</summary>
        public void Generate()
        {
            BeginGenerate();
            RunLongOperation(() => { InternalGenerate(this); return (object)null; }, error =>
            {
                Dirty = false;
                OnGenerateCompleted(error);
            });
        }

        /// <summary>
        /// Runs an operation between its progress reports 0 and 1; a cancellation is logged and gives the default, another
        /// error is logged and thrown; the source is ready again before completed is called with the error.
        /// </summary>
        T RunLongOperation<T>(Func<T> operation, Action<Exception> completed)
        {
            Exception error = null;
            try
            {
                if (!OnLongOperation(0, true)) throw new OperationCanceledException();
                T result = operation();
                OnLongOperation(1, false);
                return result;
            }
            catch (Exception ex)
            {
                error = ex;
                AddToLog(ex);
                if (!(ex is OperationCanceledException)) throw;
                return default(T);
            }
            finally
            {
                BusyState = BeldaTorSourceBusyState.Ready;
                completed(error);
            }
        }

        public IAsyncActionWithProgress<double> GenerateAsyncEx()
        {
            return Run(Generate);
        }

        public Task GenerateAsync()
        {
            return GenerateAsyncEx().AsTask();
        }

        /// <summary>Validates the parameters' values and returns the errors found.</summary>
        public List<ParameterValidationError> ValidateParameters()
        {
            var errors = new List<ParameterValidationError>();
            InternalValidateParameters(errors, this);
            return errors;
        }

        /// <summary>Exports the document through the filter (generating it first when the source does so).</summary>
        public void Export(ExportFilter exporter)
        {
            if (exporter == null) throw new ArgumentNullException("exporter");
            if (IsBusy) throw new InvalidOperationException();
            exporter.DocumentSource = this;
            InternalSetupExporter(exporter);
            if (exporter.ShowOptions && !exporter.ShowOptionsDialog())
            {
                exporter.DocumentSource = null;
                return;
            }
            _log.Clear();
            BusyState = BeldaTorSourceBusyState.Exporting;
            Exception error = null;
            try
            {
                InternalExport(exporter, this);
            }
            catch (Exception ex)
            {
                error = ex;
                AddToLog(ex);
                throw;
            }
            finally
            {
                exporter.DocumentSource = null;
                BusyState = BeldaTorSourceBusyState.Ready;
                OnExportCompleted(exporter, error);
            }
        }

        public IAsyncActionWithProgress<double> ExportAsyncEx(ExportFilter exporter)
        {
            return Run(() => Export(exporter));
        }

        public Task ExportAsync(ExportFilter exporter)
        {
            return ExportAsyncEx(exporter).AsTask();
        }

        /// <summary>Clears the generated content; the source must be generated again.</summary>
        public void ClearContent()
        {
            if (IsBusy) throw new InvalidOperationException();
            InternalClearContent();
            SetPageCount(0);
            Dirty = true;
        }

        /// <summary>Asks the running operation to stop at its next progress report.</summary>
        public void CancelAsync()
        {
            _cancel.Cancel();
        }

        Activity Run(Action action)
        {
            var a = new Activity(this);
            a.Task = Task.Run(action);
            _mainTask = a.Task;
            return a;
        }

        sealed class Activity : IAsyncActionWithProgress<double>
        {
            readonly BeldaTorSource _owner;
            double _progress;

            public Activity(BeldaTorSource owner)
            {
                _owner = owner;
                owner.LongOperation += (s, e) => _progress = e.Complete;
            }

            public Task Task;
            public double Progress { get { return _progress; } }
            public void Cancel() { _owner.CancelAsync(); }
            public Task AsTask() { return Task; }
        }
    }
}
