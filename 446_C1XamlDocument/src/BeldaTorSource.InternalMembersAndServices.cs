/*
 * Base class for a document source that generates, exports, runs custom actions, validates
 * parameters, fetches pages, finds link-target positions and prints, with both a synchronous form
 * and, except for printing, a task-based form of each. Generate, export, custom action and
 * validation run as a single main activity held in _mainActivity, and while one exists no other
 * main activity can start. Page and link-target requests are tracked in a separate Activities list
 * and are shared per page index or per equal link target. A starter checks disposal and permission
 * and usually sets BusyState, then calls the derived class's Internal* hook; task bodies end in
 * the activity's Finished, which records the outcome, logs failures, drops the owner's reference,
 * restores Ready for long operations and raises the matching completed event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Windows.Foundation;
using C1.Xaml.Document.Export;
using C1.Xaml.Document.Util;
using System.Net;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Represents an abstract source that can provide BeldaTor.
    /// </summary>
    public abstract partial class BeldaTorSource: IDisposable, IExecutionContext, IC1PageOwner
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public BeldaTorSource()
        {
            // Init is a virtual call made from the base constructor, so overrides of Init,
            // CreateParametersCollection and GetDefPaginated run before any derived constructor
            // body and see derived fields still at their default values.
            Init();
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // Routes to the virtual Dispose(bool), which sets the disposed flag under SyncObject
            // and calls InternalDispose; a repeated call returns early without calling
            // InternalDispose again.
            Dispose(true);
        }

        /// <summary>
        /// Called by ClearContent while SyncObject is held, after it has checked that the source is
        /// neither disposed nor busy; ClearContent then zeroes PageCount, raises the page events
        /// and sets Dirty.
        /// </summary>
        internal abstract void InternalClearContent();

        /// <summary>
        /// The context is this source itself for the synchronous Generate or the GenerateActivity
        /// for the task path, so progress reports and cancellation go through whichever is passed;
        /// a SecurityException thrown here starts the SecurityError retry loop in both paths.
        /// </summary>
        internal abstract void InternalGenerate(IExecutionContext context);

        /// <summary>
        /// The returned position becomes the return value of ExecuteCustomAction or the result
        /// passed to ExecuteCustomActionCompleted.
        /// </summary>
        internal abstract C1BookmarkPosition InternalExecuteCustomAction(CustomAction action, IExecutionContext context);

        /// <summary>
        /// Reports problems by adding them to the supplied list, which DoValidateParameters creates
        /// empty for each attempt, rather than by returning a value.
        /// </summary>
        internal abstract void InternalValidateParameters(List<ParameterValidationError> errors, IExecutionContext context);

        /// <summary>
        /// Reached from Export and InternalExportAsync only after BeginExport has run
        /// InternalSetupExporter and the optional options dialog has allowed the export.
        /// </summary>
        internal abstract void InternalExport(Exporter exporter, IExecutionContext context);

        /// <summary>
        /// Receives SyncActivitiesContext.Instance from GetPage, which cannot be cancelled, or a
        /// GetPageActivity from the task path.
        /// </summary>
        internal abstract C1Page InternalGetPage(int pageIndex, IExecutionContext context);

        /// <summary>
        /// Receives SyncActivitiesContext.Instance from GetLinkTargetPosition or a
        /// GetLinkTargetPositionActivity from the task path.
        /// </summary>
        internal abstract C1BookmarkPosition InternalGetLinkTargetPosition(C1LinkTargetBase linkTarget, IExecutionContext context);

        /// <summary>
        /// Reached only after IsPrintAllowed has held, so there is no main activity and PageCount
        /// is above zero.
        /// </summary>
        internal abstract void InternalPrint(C1PrintOptions options, IExecutionContext context);

        internal abstract BeldaTorSourceContext GetContext();

        internal abstract void SetContext(BeldaTorSourceContext context);

        /// <summary>
        /// When overriden, gets object representing features supported by document source.
        /// </summary>
        public abstract BeldaTorSourceFeatures Features { get; }

        /// <summary>
        /// When overriden, gets a name that can be applied to export file, etc.
        /// </summary>
        public abstract string DocumentName { get; }

        /// <summary>
        /// When overriden, gets the document.
        /// </summary>
        /// <remarks>
        /// This property may be null until the document is generated.
        /// </remarks>
        public abstract BeldaTor Document { get; }

        /// <summary>
        /// When overriden, gets document page settings. If PaperSize of orientation is not specified
        /// his property may just return default page settings until the document is generated.
        /// </summary>
        public abstract C1PageSettings PageSettings { get; set; }

        /// <summary>
        /// When overriden, gets or sets network access credentials.
        /// </summary>
        public abstract NetworkCredential Credential { get; set; }

        /// <summary>
        /// Gets the collection of validation errors.
        /// </summary>
        public LogEntryList Log
        {
            // BeginGenerate, BeginExport and BeginPrint clear this list, and AddToLog appends to
            // it from both synchronous paths and activities, so it holds entries recorded since
            // the last such operation started.
            get { return _log; }
        }

        /// <summary>
        /// Specifies whether asynchronous methods should use 
        /// <see cref="http://msdn.microsoft.com/en-us/library/hh191443.aspx">await pattern</see>.
        /// </summary>
        /// <remarks>
        /// When async methods use await pattern, exception that could occur as a result of an execution of an async method 
        /// is re-thrown at the point the async operation is completed.
        /// </remarks>
        public bool AsyncMethodsUseAwaitPattern
        {
            // Read by DocumentSourceActivity.Finished: when true, any non-null error, cancellation
            // included, is rethrown from the task body after the completed event has been raised;
            // when false the error reaches callers only through the event arguments and the log.
            get { return _asyncMethodsUseAwaitPattern; }
            set { _asyncMethodsUseAwaitPattern = value; }
        }

        /// <summary>
        /// Gets a value that indicates whether the original generation settings has been changed since last document generation.
        /// </summary>
        public bool Dirty
        {
            get { return _dirty; }
            internal set
            {
                // The equality check means DirtyChanged fires only on a real transition; Paginated
                // and ClearContent set it to true and generation sets it back to false.
                if (Dirty == value)
                    return;

                _dirty = value;
                OnDirtyChanged();
            }
        }

        /// <summary>
        /// Gets the list of export providers this document source supports.
        /// </summary>
        public virtual ExportProvider[] SupportedExportProviders
        {
            // The base returns null rather than an empty array; overrides supply the providers the
            // source can export to.
            get { return null; }
        }

        /// <summary>
        /// Gets the number of pages in the current document.
        /// </summary>
        public int PageCount
        {
            // Assigning the count does not raise PageCountChanged; callers pair it with
            // FirePageCountChanged, as ResetPageCount and ClearContent do.
            get { return _pageCount; }
            protected set { _pageCount = value; }
        }

        /// <summary>
        /// Gets a value that indicates the busy state of the document source.
        /// </summary>
        public BeldaTorSourceBusyState BusyState
        {
            get { return _busyState; }
            protected set
            {
                // BusyStateChanged is raised only when the state actually changes;
                // DocumentSourceActivity.Finished writes _busyState directly instead so it can
                // clear the main activity before raising the event itself.
                if (_busyState == value)
                    return;

                _busyState = value;
                OnBusyStateChanged();
            }
        }

        /// <summary>
        /// Gets a value that indictates whether the document source is busy.
        /// </summary>
        public bool IsBusy
        {
            // Any state other than Ready counts as busy; ClearContent refuses to run while this is
            // true.
            get { return _busyState != BeldaTorSourceBusyState.Ready; }
        }

        /// <summary>
        /// Gets a value indicating whether it is allowed to generate document.
        /// </summary>
        internal virtual bool IsGenerateAllowed()
        {
            // A non-null _mainActivity means an asynchronous generate, export, custom action or
            // validation is still running; outstanding page and link-target requests do not block
            // generation.
            if (this._mainActivity != null) // doc source is executing another main activity
                return false;
            return true;
        }

        /// <summary>
        /// Gets a value that indictates whether the document source is disposed.
        /// </summary>
        public bool IsDisposed
        {
            // Set once inside Dispose(bool); the On* event raisers check it and return without
            // raising anything once it is true.
            get { return _isDisposed; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the document source paginates its pages.
        /// </summary>
        public bool Paginated
        {
            get { return _paginated; }
            set
            {
                // Assigning the current value returns before the feature checks, so an unsupported
                // current mode does not throw on a repeated assignment.
                if (_paginated == value)
                    return;

                // Non paginated not supported, but user attempts to set to non-paginated
                if (value == false && !Features.SupportsNonPaginated)
                    throw new Exception(string.Format(Strings.BeldaTorSource.NonPaginatedNotSupported, GetType().Name));
                // Mirror of the check above: switching to paginated requires
                // Features.SupportsPaginated, otherwise a plain Exception naming the concrete type
                // is thrown and the value is left unchanged.
                if (value == true && !Features.SupportsPaginated)
                    throw new Exception(string.Format(Strings.BeldaTorSource.PaginatedNotSupported, GetType().Name));
                // A successful change marks the source dirty, since the setting now differs from
                // the one used at the last generation.
                this._paginated = value;
                Dirty = true;
            }
        }

        /// <summary>
        /// Gets a collection of parameters associated with this document source.
        /// </summary>
        public ParameterCollection Parameters
        {
            get { return _parameters; }
        }

        #region Internal event, properties, and methods

        /// <summary>
        /// Locked by Dispose, ClearContent, CancelAsync and each *AsyncEx starter, so checking
        /// permission and installing a new activity cannot interleave with disposal or clearing;
        /// the page and link-target lists are guarded by a separate lock on _activities.
        /// </summary>
        internal object SyncObject
        {
            get { return _syncObject; }
        }

        /// <summary>
        /// The completed events are raised from an activity's Finished, which runs inside the task
        /// body, so handlers run on the thread executing the task rather than on the caller's
        /// thread.
        /// </summary>
        internal event EventHandler<AsyncCompletedEventArgs> GenerateCompleted;

        internal event EventHandler<ExecuteCustomActionCompletedEventArgs> ExecuteCustomActionCompleted;

        internal event EventHandler<ValidateParametersCompletedEventArgs> ValidateParametersCompleted;

        internal event EventHandler<GetPageCompletedEventArgs> GetPageCompleted;

        internal event EventHandler<GetLinkTargetPositionCompletedEventArgs> GetLinkTargetPositionCompleted;

        internal event EventHandler<ExportCompletedEventArgs> ExportCompleted;

        internal bool IsExporting()
        {
            // Tests the type of the current main activity; with no main activity the result is
            // false.
            return _mainActivity is ExportActivity;
        }

        internal bool IsValidatingParameters()
        {
            // Same type test for the validation activity; synchronous ValidateParameters never
            // installs a main activity, so it is not detected here.
            return _mainActivity is ValidateParametersActivity;
        }

        internal bool IsAsyncOperationActive()
        {
            // Only the main activity counts; outstanding page and link-target requests are not
            // reported here.
            return _mainActivity != null;
        }

        #endregion

        # region Protected event, properties and methods

        /// <summary>
        /// Raised when the value of the <see cref="BusyState" /> property changes.
        /// </summary>
        public event EventHandler BusyStateChanged;

        /// <summary>
        /// Raised when the value of the <see cref="Dirty" /> property changes.
        /// </summary>
        public event EventHandler DirtyChanged;

        /// <summary>
        /// Raised when the time of long operation has been reached. The operation can 
        /// be canceled from within this event. 
        /// </summary>
        public event LongOperationEventHandler LongOperation;

        /// <summary>
        /// Raised when <see cref="PageCount" /> property changed.
        /// </summary>
        public event EventHandler PageCountChanged;

        /// <summary>
        /// Raised through OnPagesLoaded with the start index and count passed unchanged.
        /// </summary>
        internal event PagesLoadedEventHandler PagesLoaded;

        /// <summary>
        /// Raised by FirePageCountChanged when the page count has dropped to zero.
        /// </summary>
        internal event EventHandler PagesClear;

        /// <summary>
        /// Raised when a file system path cannot be accessed; handlers may request a retry.
        /// </summary>
        public event SecurityErrorEventHandler SecurityError;

        /// <summary>
        /// Invokes the <see cref="LongOperation" /> event.
        /// Raises the <see cref="LongOperation" /> event.
        /// </summary>
        /// <param name="complete">Value between 0 and 1 indicating the overall progress of long operation.</param>
        /// <param name="canCancel">A value that indicates whether the operation can be canceled from within event handler.</param>
        protected internal virtual bool OnLongOperation(double complete, bool canCancel)
        {
            // Returns true to continue and false to cancel; a disposed source answers continue
            // without raising the event.
            if (IsDisposed)
                return true;

            if (LongOperation != null)
            {
                LongOperationEventArgs args = new LongOperationEventArgs(complete, canCancel);
                LongOperation(this, args);
                // The handler's Cancel is honoured only if CanCancel is still true afterwards, so
                // a report made with canCancel false returns true. Example: OnLongOperation(0,
                // true) with a handler setting Cancel to true returns false, and
                // LongOperationThrowIfCancelled turns that into an OperationCanceledException.
                if (args.CanCancel)
                    return !args.Cancel;
            }
            return true;
        }

        /// <summary>
        /// Raises a <see cref="PagesLoaded" /> event.
        /// </summary>
        protected virtual void OnPagesLoaded(int startIndex, int count)
        {
            // Silent after disposal; the arguments go into PagesLoadedEventArgs unchanged.
            if (IsDisposed)
                return;

            if (PagesLoaded != null)
                PagesLoaded(this, new PagesLoadedEventArgs(startIndex, count));
        }

        /// <summary>
        /// Raises a <see cref="PagesClear" /> event.
        /// </summary>
        protected virtual void OnPagesClear()
        {
            // Silent after disposal, like the other raisers.
            if (IsDisposed)
                return;

            if (PagesClear != null)
                PagesClear(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raises a <see cref="DirtyChanged" /> event.
        /// </summary>
        protected void OnDirtyChanged()
        {
            // Not virtual, unlike the other raisers, so DirtyChanged is raised the same way in
            // every subclass.
            if (IsDisposed)
                return;

            if (DirtyChanged != null)
                DirtyChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raises a <see cref="BusyStateChanged" /> event.
        /// </summary>
        protected virtual void OnBusyStateChanged()
        {
            // Called from the BusyState setter and from DocumentSourceActivity.Finished after the
            // main activity has been cleared.
            if (IsDisposed)
                return;

            if (BusyStateChanged != null)
                BusyStateChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raises a <see cref="PageCountChanged" /> event.
        /// </summary>
        protected virtual void OnPageCountChanged()
        {
            // Called only through FirePageCountChanged in this class, which also handles the
            // PagesClear follow-up.
            if (IsDisposed)
                return;

            if (PageCountChanged != null)
                PageCountChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raises the <see cref="GenerateCompleted" /> event when the asynchronous generate operation completes.
        /// </summary>
        /// <param name="exception">The exception that occurred during generate. null if no exception occurred.</param>
        protected virtual void OnGenerateCompleted(Exception exception)
        {
            // A cancellation is reported with Cancelled set and a null Error, so handlers can tell
            // it from a failure; a null exception gives a plain success.
            if (IsDisposed)
                return;

            if (GenerateCompleted != null)
                GenerateCompleted(this, new AsyncCompletedEventArgs(exception is OperationCanceledException ? null : exception, exception is OperationCanceledException, null));
        }

        /// <summary>
        /// Raises the <see cref="ExecuteCustomActionCompleted" /> event when the asynchronous ExecuteCustomAction operation completes.
        /// </summary>
        /// <param name="customAction">The action that user wishes to get position in the document for.</param>
        /// <param name="position">Bookmark position calculated.</param>
        /// <param name="exception">The exception that occurred. null if no exception occurred.</param>
        internal virtual void OnExecuteCustomActionCompleted(CustomAction customAction, C1BookmarkPosition position, Exception exception)
        {
            // Uses the same mapping as generation: an OperationCanceledException becomes Cancelled
            // with a null Error.
            if (IsDisposed)
                return;

            if (ExecuteCustomActionCompleted != null)
                ExecuteCustomActionCompleted(this, new ExecuteCustomActionCompletedEventArgs(customAction, position, exception is OperationCanceledException ? null : exception, exception is OperationCanceledException));
        }

        /// <summary>
        /// Raises the <see cref="ValidateParametersCompleted" /> event when the asynchronous ValidateParameters operation completes.
        /// </summary>
        /// <param name="errors">List of validation errors detected.</param>
        /// <param name="exception">The exception that occurred. null if no exception occurred.</param>
        protected virtual void OnValidateParametersCompleted(List<ParameterValidationError> errors, Exception exception)
        {
            // errors is null when the operation failed or was cancelled, since Finished then
            // passes a null result.
            if (IsDisposed)
                return;

            if (ValidateParametersCompleted != null)
                ValidateParametersCompleted(this, new ValidateParametersCompletedEventArgs(errors, exception is OperationCanceledException ? null : exception, exception is OperationCanceledException));
        }

        /// <summary>
        /// Raises the <see cref="GetPageCompleted" /> event when the asynchronous GetPage operation completes.
        /// </summary>
        /// <param name="pageIndex">The zero-based index of the page.</param>
        /// <param name="page">Document page calculated.</param>
        /// <param name="exception">The exception that occurred. null if no exception occurred.</param>
        protected virtual void OnGetPageCompleted(int pageIndex, C1Page page, Exception exception)
        {
            if (IsDisposed)
                return;

            // Unlike the generate, custom-action, validate and export raisers, this one passes the
            // exception through even when it is a cancellation, so Error and Cancelled are both
            // set in that case.
            if (GetPageCompleted != null)
                GetPageCompleted(this, new GetPageCompletedEventArgs(pageIndex, page, exception, exception is OperationCanceledException));
        }

        /// <summary>
        /// Raises the <see cref="GetLinkTargetPositionCompleted" /> event when the asynchronous GetLinkTargetPosition operation completes.
        /// </summary>
        /// <param name="linkTarget">Link target to get position for.</param>
        /// <param name="position">Bookmark position calculated.</param>
        /// <param name="exception">The exception that occurred. null if no exception occurred.</param>
        protected virtual void OnGetLinkTargetPositionCompleted(C1LinkTargetBase linkTarget, C1BookmarkPosition position, Exception exception)
        {
            // Passes a cancellation exception through as Error as well as setting Cancelled, the
            // same as the page raiser.
            if (IsDisposed)
                return;

            if (GetLinkTargetPositionCompleted != null)
                GetLinkTargetPositionCompleted(this, new GetLinkTargetPositionCompletedEventArgs(linkTarget, position, exception, exception is OperationCanceledException));
        }

        /// <summary>
        /// Raises the <see cref="ExportCompleted" /> event when the asynchronous ExportAsync operation completes.
        /// </summary>
        /// <param name="exporter">The exporter which has completed an operation.</param>
        /// <param name="exception">The exception that occurred. null if no exception occurred.</param>
        protected virtual void OnExportCompleted(Exporter exporter, Exception exception)
        {
            // exporter is the instance the activity was created with, so handlers can identify
            // which export finished.
            if (IsDisposed)
                return;

            if (ExportCompleted != null)
                ExportCompleted(this, new ExportCompletedEventArgs(exporter, exception is OperationCanceledException ? null : exception, exception is OperationCanceledException));
        }

        /// <summary>
        /// Raises <see cref="SecurityError" /> event.
        /// </summary>
        /// <param name="path">File system path.</param>
        /// <param name="failedAttemptCount">The number of failed attempts to retry.</param>
        protected virtual bool OnSecurityError(string path, int failedAttemptCount)
        {
            // A disposed source or one with no handler answers false, which makes each retry loop
            // rethrow the SecurityException; otherwise the handler's Retry decides.
            if (IsDisposed)
                return false;

            if (SecurityError != null)
            {
                // failedAttemptCount starts at 0 and rises by one for each retry granted, so a
                // handler can give up after a fixed number of attempts.
                var args = new SecurityErrorEventArgs(path, failedAttemptCount);
                SecurityError(this, args);
                return args.Retry;
            }
            return false;
        }

        /// <summary>
        /// Raises <see cref="PageCountChanged" /> event.
        /// </summary>
        protected void FirePageCountChanged()
        {
            // PageCountChanged is raised first and PagesClear follows only when the new count is
            // zero.
            if (IsDisposed)
                return;
            OnPageCountChanged();
            if (PageCount == 0)
                OnPagesClear();
        }

        #endregion

        # region Common implementation details for public and internal methods

        internal virtual void InternalCancel()
        {
        }

        /// <summary>
        /// Called at most once, under SyncObject and after _isDisposed is set, so overrides already
        /// see IsDisposed as true and the event raisers are silent.
        /// </summary>
        internal virtual void InternalDispose()
        {
        }

        protected virtual void Dispose(bool disposing)
        {
            // Holding SyncObject keeps disposal from interleaving with an *AsyncEx starter that
            // has just checked IsDisposed under the same lock.
            lock (SyncObject)
            {
                if (IsDisposed)
                    return;

                _isDisposed = true;

                InternalDispose();
            }
        }

        protected virtual void Init()
        {
            // Sets up a new source: an empty log, a parameter collection bound to this source,
            // await pattern on, Ready state, a fresh lock object and activity list, and the
            // default pagination from GetDefPaginated. Fields are assigned directly, so no events
            // fire and no feature checks run during construction.
            _log = new LogEntryList();
            _parameters = CreateParametersCollection();

            this._asyncMethodsUseAwaitPattern = true;

            this._busyState = BeldaTorSourceBusyState.Ready;
            this._syncObject = new object();
            this._activities = new Activities();
            this._paginated = GetDefPaginated();
        }

        protected virtual ParameterCollection CreateParametersCollection()
        {
            // The collection is linked back to this source through Owner before it is returned.
            ParameterCollection parameters = new ParameterCollection();
            parameters.Owner = this;
            return parameters;
        }

        internal virtual bool GetDefPaginated()
        {
            // Base default is paginated; the same value drives ShouldSerializePaginated and
            // ResetPaginated.
            return true;
        }

        private bool ShouldSerializePaginated()
        {
            // Follows the component-model ShouldSerialize naming pattern: the property is
            // persisted only when it differs from the default.
            return _paginated != GetDefPaginated();
        }
        private void ResetPaginated()
        {
            // Writes the field directly, so resetting neither checks Features nor marks the source
            // dirty.
            _paginated = GetDefPaginated();
        }

        internal void ResetPageCount()
        {
            // Does nothing when the count is already zero, so no spurious PageCountChanged or
            // PagesClear is raised.
            if (this.PageCount != 0)
            {
                this.PageCount = 0;
                this.FirePageCountChanged();
            }
        }

        private void LongOperationThrowIfCancelled(double complete)
        {
            // Turns a cancel request from LongOperation handlers into OperationCanceledException,
            // which the callers' catch blocks treat as cancellation rather than failure.
            if (!OnLongOperation(complete, true))
                throw new OperationCanceledException();
        }

        private void CancelActivities()
        {
            // Cancel runs under the _activities lock, but the lock is released before waiting
            // because running activities remove themselves in RemoveReferenceFromOwner, which
            // takes the same lock; waiting while holding it would block their removal.
            lock (_activities)
            {
                // request for all activitities to cancel
                _activities.Cancel();
            }

            // and then wait until they are canceled for real
            while (_activities.HasUnfinishedActivities())
            { }
        }

        internal LogEntry AddToLog(Exception ex)
        {
            // A cancellation becomes a Cancelled entry with no exception and an empty message; any
            // other exception becomes a Critical entry carrying the exception and its Message.
            if (ex is OperationCanceledException)
                return _log.Add(LogEntrySeverity.Cancelled, null, string.Empty);
            else
                return _log.Add(LogEntrySeverity.Critical, ex, ex.Message);
        }

        internal LogEntry AddToLog(LogEntrySeverity severity, string message)
        {
            return _log.Add(severity, null, message);
        }

        internal LogEntry AddToLog(LogEntrySeverity severity, string format, params object[] args)
        {
            // The message is built with string.Format, so the format string and args must match or
            // string.Format throws.
            return _log.Add(severity, null, string.Format(format, args));
        }

        #endregion

        # region DocumentSourceActivity classes

        /// <summary>
        /// Holds the outstanding page and link-target requests; the class has no locking of its
        /// own, so callers lock the instance around its use.
        /// </summary>
        private class Activities
        {
            List<GetPageActivity> _getPageActivities = new List<GetPageActivity>();
            List<GetLinkTargetPositionActivity> _getLinkTargetPositionActivities = new List<GetLinkTargetPositionActivity>();

            public void RemoveGetLinkTargetPositionActivity(GetLinkTargetPositionActivity activity)
            {
                _getLinkTargetPositionActivities.Remove(activity);
            }

            public void AddGetLinkTargetPositionActivity(GetLinkTargetPositionActivity activity)
            {
                _getLinkTargetPositionActivities.Add(activity);
            }

            /// <summary>
            /// Matches by Equals, so a request for a link target equal to a pending one finds that
            /// pending activity; the first match in insertion order is returned.
            /// </summary>
            public GetLinkTargetPositionActivity FindGetBookmarkPositionActivity(C1LinkTargetBase linkTarget)
            {
                foreach (GetLinkTargetPositionActivity activity in _getLinkTargetPositionActivities)
                {
                    if (activity.LinkTarget.Equals(linkTarget))
                        return activity;
                }
                return null;
            }

            public void RemoveGetPageActivity(GetPageActivity activity)
            {
                _getPageActivities.Remove(activity);
            }

            public void AddGetPageActivity(GetPageActivity activity)
            {
                _getPageActivities.Add(activity);
            }

            /// <summary>
            /// GetPageAsyncEx checks here before adding, so each page index has at most one pending
            /// activity.
            /// </summary>
            public GetPageActivity FindGetPageActivity(int pageIndex)
            {
                foreach (GetPageActivity activity in _getPageActivities)
                {
                    if (activity.PageIndex == pageIndex)
                        return activity;
                }
                return null;
            }

            public void Cancel()
            {
                // Walks backwards so RemoveAt does not shift entries not yet visited. Requests
                // still WaitingToRun have not started their body, so they are removed at once;
                // running ones stay listed until their Finished removes them.
                for (int i = _getPageActivities.Count - 1; i >= 0; i--)
                {
                    GetPageActivity activity = _getPageActivities[i];
                    if (activity.Task.Status == TaskStatus.WaitingToRun)
                        _getPageActivities.RemoveAt(i);
                    activity.Cancel();
                }

                // The same treatment for link-target requests.
                for (int i = _getLinkTargetPositionActivities.Count - 1; i >= 0; i--)
                {
                    GetLinkTargetPositionActivity activity = _getLinkTargetPositionActivities[i];
                    if (activity.Task.Status == TaskStatus.WaitingToRun)
                        _getLinkTargetPositionActivities.RemoveAt(i);
                    activity.Cancel();
                }
            }

            public bool HasUnfinishedActivities()
            {
                // CancelActivities polls this to know when every cancelled request has been
                // removed.
                return _getPageActivities.Count > 0 || _getLinkTargetPositionActivities.Count > 0;
            }
        }

        /// <summary>
        /// Base for every tracked operation: Owner is set when the activity is created, and
        /// subclasses choose how the owner forgets them, which completed event is raised and
        /// whether Ready is restored.
        /// </summary>
        private abstract class DocumentSourceActivity<TResult> : Activity<TResult>
        {
            public BeldaTorSource Owner;

            protected abstract void RemoveReferenceFromOwner();

            protected abstract void DoOnCompleted(TResult result, Exception error);

            protected virtual bool SetBusyStateToReady
            {
                // False for validation, page and link-target requests, which never change
                // BusyState, so Finished leaves the state alone for them.
                get { return false; }
            }

            protected virtual void InternalFinished()
            { }

            /// <summary>
            /// Called at the end of each task body with the result or the caught exception; the
            /// order below matters because handlers see the owner state left by the earlier steps.
            /// </summary>
            public void Finished(TResult result, Exception error)
            {
                if (error == null)
                {
                    // A success ends with a final non-cancellable progress report of 1.
                    OnLongOperation(1, false);
                    Status = AsyncStatus.Completed;
                    Exception = null;
                }
                else if (error is OperationCanceledException)
                {
                    // A cancellation gives Canceled status with no stored exception and is logged
                    // as a Cancelled entry.
                    Status = AsyncStatus.Canceled;
                    Exception = null;
                    Owner.AddToLog(error);
                }
                else
                {
                    // Any other failure is stored on the activity and logged as Critical.
                    Status = AsyncStatus.Error;
                    Exception = error;
                    Owner.AddToLog(error);
                }

                // For long operations the state field is set to Ready and the main activity
                // cleared before BusyStateChanged fires, so a handler reacting to Ready can start
                // the next operation without IsGenerateAllowed and the other checks refusing it.
                if (this.SetBusyStateToReady)
                {
                    if (!Owner.IsDisposed)
                        Owner._busyState = BeldaTorSourceBusyState.Ready;
                    RemoveReferenceFromOwner();

                    if (!Owner.IsDisposed)
                        Owner.OnBusyStateChanged();
                }
                else
                    RemoveReferenceFromOwner();

                // InternalFinished runs first, so generation has cleared Dirty before the
                // completed event is raised; the activity is disposed only after DoOnCompleted has
                // returned.
                InternalFinished();
                OnCompleted();
                DoOnCompleted(result, error);

                Dispose();

                // Rethrowing makes the task itself end with the error, cancellations included, so
                // awaiting code observes it.
                if ((error != null) && (Owner.AsyncMethodsUseAwaitPattern))
                    throw error;
            }
        }

        private abstract class MainActivity<TResult> : DocumentSourceActivity<TResult>
        {
            protected override void RemoveReferenceFromOwner()
            {
                // Interlocked.Exchange makes the cleared reference visible to CancelAsync, which
                // spins reading _mainActivity from another thread.
                Interlocked.Exchange(ref Owner._mainActivity, null);
            }
        }

        private abstract class LongOperationActivity<TResult> : MainActivity<TResult>
        {
            /// <summary>
            /// Generate, export and custom actions set a busy state when they start, so their
            /// completion restores Ready.
            /// </summary>
            protected override bool SetBusyStateToReady
            {
                get
                {
                    return true;
                }
            }

            public override bool OnLongOperation(double complete, bool canCancel)
            {
                // Progress is checked first by the activity's own handler; only if that continues
                // are the owner's LongOperation handlers consulted, and they can still cancel.
                if (!base.OnLongOperation(complete, canCancel))
                    return false;
                else
                    return Owner.OnLongOperation(complete, canCancel);
            }
        }

        private class GenerateActivity : LongOperationActivity<object>
        {
            protected override void InternalFinished()
            {
                // Clears Dirty on every outcome, success, failure or cancellation, matching the
                // finally block of the synchronous Generate.
                this.Owner.Dirty = false;
            }

            protected override void DoOnCompleted(object result, Exception error)
            {
                Owner.OnGenerateCompleted(error);
            }
        }

        private class ExportActivity : LongOperationActivity<object>
        {
            public Exporter Exporter;

            protected override void DoOnCompleted(object result, Exception error)
            {
                // Hands the exporter back so ExportCompleted identifies which export finished.
                Owner.OnExportCompleted(Exporter, error);
            }
        }

        private class ExecuteCustomActionActivity : LongOperationActivity<C1BookmarkPosition>
        {
            public CustomAction Action;

            protected override void DoOnCompleted(C1BookmarkPosition result, Exception error)
            {
                // Passes the original action along with the resulting position.
                Owner.OnExecuteCustomActionCompleted(Action, result, error);
            }
        }

        private class ValidateParametersActivity : MainActivity<List<ParameterValidationError>>
        {
            /// <summary>
            /// A main activity that is not a long operation: BusyState stays as it was and progress
            /// is not forwarded to the owner's LongOperation handlers.
            /// </summary>
            protected override void DoOnCompleted(List<ParameterValidationError> result, Exception error)
            {
                Owner.OnValidateParametersCompleted(result, error);
            }
        }

        private class GetLinkTargetPositionActivity : DocumentSourceActivity<C1BookmarkPosition>
        {
            public C1LinkTargetBase LinkTarget;

            protected override void RemoveReferenceFromOwner()
            {
                // Removal happens under the _activities lock, which is what ends the wait loop in
                // CancelActivities.
                lock (Owner._activities)
                {
                    Owner._activities.RemoveGetLinkTargetPositionActivity(this);
                }
            }

            protected override void DoOnCompleted(C1BookmarkPosition result, Exception error)
            {
                Owner.OnGetLinkTargetPositionCompleted(LinkTarget, result, error);
            }
        }

        private class GetPageActivity : DocumentSourceActivity<C1Page>
        {
            public int PageIndex;

            protected override void RemoveReferenceFromOwner()
            {
                // Once removed, IsPageLoading reports false for this index and a new
                // GetPageAsyncEx call creates a fresh activity.
                lock (Owner._activities)
                {
                    Owner._activities.RemoveGetPageActivity(this);
                }
            }

            protected override void DoOnCompleted(C1Page result, Exception error)
            {
                Owner.OnGetPageCompleted(PageIndex, result, error);
            }
        }
        #endregion

        /// <summary>
        /// Matches the value Init assigns, so the property defaults to true either way.
        /// </summary>
        private const bool c_DefAsyncMethodsUseAwaitPattern = true;

        private bool _isDisposed;
        bool _dirty;
        int _pageCount;
        object _syncObject;

        /// <summary>
        /// If other actions are being executed (such as Generate, Export) it is
        /// that activity that this property refers.
        /// </summary>
        ActivityBase _mainActivity;
        /// <summary>
        /// Outstanding page and link-target requests; guarded by locking this instance rather than
        /// SyncObject.
        /// </summary>
        Activities _activities;
        BeldaTorSourceBusyState _busyState;
        bool _paginated;
        LogEntryList _log;
        ParameterCollection _parameters;
        bool _asyncMethodsUseAwaitPattern = c_DefAsyncMethodsUseAwaitPattern;

        CancellationToken IExecutionContext.CancellationToken
        {
            // The source acts as its own context for synchronous generate, export, custom action
            // and print: the token is never cancelled, and cancellation comes only through
            // LongOperation handlers.
            get { return CancellationToken.None; }
        }

        bool IExecutionContext.OnLongOperation(double complete, bool canCancel)
        {
            // Routes progress from the derived hooks into the LongOperation event, so handlers can
            // cancel synchronous operations.
            return OnLongOperation(complete, canCancel);
        }

        /// <summary>
        /// Used for synchronous validation, page and link-target requests: its token is never
        /// cancelled and every progress report answers continue, so these calls cannot be cancelled
        /// and raise no LongOperation event.
        /// </summary>
        class SyncActivitiesContext : IExecutionContext
        {
            public static readonly SyncActivitiesContext Instance = new SyncActivitiesContext();

            public CancellationToken CancellationToken
            {
                get { return CancellationToken.None; }
            }

            public bool OnLongOperation(double complete, bool canCancel)
            {
                return true;
            }
        }

        #region Service methods

        internal void Generate()
        {
            BeginGenerate();

            try
            {
                try
                {
                    // Retry loop: on SecurityException the SecurityError handlers may ask to
                    // retry. Example: a handler that returns true twice then false is called with
                    // 0, 1 and 2, generation runs three times, and the third exception is
                    // rethrown.
                    int attempt = 0;
                    while (true)
                    {
                        try
                        {
                            // The cancellation check is repeated on each attempt, so a handler can
                            // also cancel between retries.
                            LongOperationThrowIfCancelled(0);
                            InternalGenerate(this);
                            // The final report cannot cancel, so its result is not checked.
                            OnLongOperation(1, false);
                            break;
                        }
                        catch (SecurityException ex)
                        {
                            if (OnSecurityError(ex.Path, attempt))
                                ++attempt;
                            else
                                throw;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Failures and cancellations are both logged, but only non-cancellation
                    // exceptions, including a SecurityException that was not retried, reach the
                    // caller.
                    AddToLog(ex);
                    if (!(ex is OperationCanceledException))
                        throw;
                }
            }
            finally
            {
                // Runs on success, failure and cancellation alike, unless the source was disposed
                // meanwhile.
                if (!IsDisposed)
                {
                    this.BusyState = BeldaTorSourceBusyState.Ready;
                    Dirty = false;
                }
            }
        }

        void BeginGenerate()
        {
            // Order matters: checks come first, then pending page and link-target requests are
            // cancelled and awaited before the log is cleared, the state becomes Generating and
            // the page count drops to zero, which may raise PageCountChanged and PagesClear.
            if (IsDisposed)
                throw new InvalidOperationException();

            if (!IsGenerateAllowed())
                throw new InvalidOperationException();

            CancelActivities();

            this._log.Clear();
            this.BusyState = BeldaTorSourceBusyState.Generating;
            this.ResetPageCount();
        }

        object InternalGenerateAsync()
        {
            // The activity is read from _mainActivity, which GenerateAsyncEx assigns before
            // starting the task.
            var activity = (GenerateActivity)this._mainActivity;

            try
            {
                // Unlike the synchronous path, cancellation is checked once before the retry loop
                // rather than on each attempt.
                activity.LongOperationThrowIfCancelled(0);
                int attempt = 0;
                while (true)
                {
                    try
                    {
                        InternalGenerate(activity);
                        activity.Finished(null, null);
                        return null;
                    }
                    catch (SecurityException ex)
                    {
                        if (OnSecurityError(ex.Path, attempt))
                            ++attempt;
                        else
                            throw;
                    }
                }
            }
            catch (Exception ex)
            {
                // Finished receives the failure and, with the await pattern on, rethrows it, so
                // the task ends with that exception.
                activity.Finished(null, ex);
            }
            return null;
        }
        internal IAsyncActionWithProgress<double> GenerateAsyncEx()
        {
            // The lock makes the permission check in BeginGenerate and the assignment of
            // _mainActivity one step relative to the other starters.
            lock (SyncObject)
            {
                BeginGenerate();

                var activity = new GenerateActivity() { Owner = this };
                // The task is created unstarted so _mainActivity can be set before the body, which
                // reads it, begins running.
                activity.Task = new Task<object>(InternalGenerateAsync, activity.CancellationToken);
                this._mainActivity = activity;
                activity.Task.Start();

                return activity;
            }
        }
        internal Task GenerateAsync()
        {
            // Unwraps the underlying task from the activity returned by GenerateAsyncEx.
            return ((GenerateActivity)GenerateAsyncEx()).Task;
        }

        /// <summary>
        /// Gets a value indicating whether it is allowed to execute a custom action.
        /// </summary>
        internal virtual bool IsExecuteCustomActionAllowed()
        {
            // Same rule as generation: only one main activity at a time.
            if (this._mainActivity != null) // doc source is executing another main activity
                return false;
            return true;
        }


        void BeginExecuteCustomAction(CustomAction action)
        {
            // Unlike BeginGenerate, the log is not cleared and the page count is kept; only
            // pending requests are cancelled and the state becomes Generating.
            if (IsDisposed)
                throw new InvalidOperationException();

            if (!IsExecuteCustomActionAllowed())
                throw new InvalidOperationException();

            CancelActivities();

            this.BusyState = BeldaTorSourceBusyState.Generating;
        }

        C1BookmarkPosition InternalExecuteCustomActionAsync(object data)
        {
            // The activity is read from _mainActivity, which ExecuteCustomActionAsyncEx assigns
            // before starting the task.
            var activity = (ExecuteCustomActionActivity)this._mainActivity;

            try
            {
                LongOperationThrowIfCancelled(0);
                var position = InternalExecuteCustomAction(activity.Action, activity);
                activity.Finished(position, null);
                return position;
            }
            catch (Exception ex)
            {
                activity.Finished(null, ex);
                return null;
            }
        }

        /// <summary>
        /// There is no SecurityError retry here; a cancellation is logged and returns null, other
        /// failures are logged and rethrown, and Ready is restored in the finally block.
        /// </summary>
        internal C1BookmarkPosition ExecuteCustomAction(CustomAction action)
        {
            BeginExecuteCustomAction(action);

            try
            {
                try
                {
                    LongOperationThrowIfCancelled(0);
                    var position = InternalExecuteCustomAction(action, this);
                    // A final non-cancellable report of 1, as in Generate.
                    OnLongOperation(1, false);
                    return position;
                }
                catch (Exception ex)
                {
                    AddToLog(ex);
                    if (!(ex is OperationCanceledException))
                        throw;
                    return null;
                }
            }
            finally
            {
                if (!IsDisposed)
                    this.BusyState = BeldaTorSourceBusyState.Ready;
            }
        }

        internal IAsyncOperationWithProgress<C1BookmarkPosition, double> ExecuteCustomActionAsyncEx(CustomAction action)
        {
            lock (SyncObject)
            {
                // Under SyncObject, as with the other starters, so two concurrent calls cannot
                // both pass the permission check.
                BeginExecuteCustomAction(action);

                var activity = new ExecuteCustomActionActivity() { Owner = this, Action = action };
                activity.Task = new Task<C1BookmarkPosition>(InternalExecuteCustomActionAsync, activity.CancellationToken);
                this._mainActivity = activity;
                activity.Task.Start();

                return activity;
            }
        }

        internal Task<C1BookmarkPosition> ExecuteCustomActionAsync(CustomAction action)
        {
            // Unwraps the underlying task from the returned activity.
            return ((ExecuteCustomActionActivity)ExecuteCustomActionAsyncEx(action)).Task;
        }

        /// <summary>
        /// Gets a value indicating whether it is allowed to validate parameters.
        /// </summary>
        internal bool IsValidateParametersAllowed()
        {
            // Not virtual, unlike the other permission checks, so derived classes cannot relax or
            // tighten this rule.
            if (this._mainActivity != null) // doc source is executing another main activity
                return false;
            return true;
        }


        void BeginValidateParameters()
        {
            // Validation neither cancels pending requests, clears the log nor changes BusyState,
            // so it can run alongside page requests and leaves IsBusy false.
            if (IsDisposed)
                throw new InvalidOperationException();

            if (!IsValidateParametersAllowed())
                throw new InvalidOperationException();
        }


        List<ParameterValidationError> DoValidateParameters(IExecutionContext context)
        {
            // A new list per call, so a retried attempt does not carry errors over from a failed
            // one.
            List<ParameterValidationError> result = new List<ParameterValidationError>();
            this.InternalValidateParameters(result, context);
            return result;
        }

        List<ParameterValidationError> InternalValidateParametersAsync(object data)
        {
            // Reads the activity from _mainActivity even though it is also passed as the task
            // state.
            var activity = (ValidateParametersActivity)this._mainActivity;
            List<ParameterValidationError> errors = null;
            try
            {
                // Cancellation is checked once before the retry loop, as in the asynchronous
                // generate.
                activity.LongOperationThrowIfCancelled(0);
                int attempt = 0;
                while (true)
                {
                    try
                    {
                        errors = DoValidateParameters(activity);
                        activity.Finished(errors, null);
                        return errors;
                    }
                    catch (SecurityException ex)
                    {
                        if (OnSecurityError(ex.Path, attempt))
                            ++attempt;
                        else
                            throw;
                    }
                }
            }
            catch (Exception ex)
            {
                activity.Finished(null, ex);
                return null;
            }
        }

        /// <summary>
        /// The synchronous form logs nothing and cannot be cancelled; SecurityException is retried
        /// as in Generate, and any other exception propagates unlogged.
        /// </summary>
        internal List<ParameterValidationError> ValidateParameters()
        {
            BeginValidateParameters();
            int attempt = 0;
            List<ParameterValidationError> errors;
            while (true)
            {
                try
                {
                    errors = DoValidateParameters(SyncActivitiesContext.Instance);
                    break;
                }
                catch (SecurityException ex)
                {
                    if (OnSecurityError(ex.Path, attempt))
                        ++attempt;
                    else
                        throw;
                }
            }
            return errors;
        }

        internal IAsyncOperationWithProgress<List<ParameterValidationError>, double> ValidateParametersAsyncEx()
        {
            lock (SyncObject)
            {
                BeginValidateParameters();

                var activity = new ValidateParametersActivity() { Owner = this };
                activity.Task = new Task<List<ParameterValidationError>>(InternalValidateParametersAsync, activity,
                    activity.CancellationToken,
                    TaskCreationOptions.None);
                // _mainActivity is set before Start because the body casts it back to
                // ValidateParametersActivity.
                this._mainActivity = activity;
                activity.Task.Start();

                return activity;
            }
        }

        internal Task<List<ParameterValidationError>> ValidateParametersAsync()
        {
            return ((ValidateParametersActivity)ValidateParametersAsyncEx()).Task;
        }

        /// <summary>
        /// Runs inside BeginExport before the options dialog, so the exporter is configured before
        /// options are shown.
        /// </summary>
        internal virtual void InternalSetupExporter(Exporter exporter)
        {
        }

        /// <summary>
        /// Gets a value indicating whether it is allowed to export document.
        /// </summary>
        internal virtual bool IsExportAllowed()
        {
            // Same single-main-activity rule as generation.
            if (this._mainActivity != null) // doc source is executing another main activity
                return false;
            return true;
        }

        bool BeginExport(Exporter exporter)
        {
            if (IsDisposed)
                throw new InvalidOperationException();

            if (!IsExportAllowed())
                throw new InvalidOperationException();

            InternalSetupExporter(exporter);

            bool canStart;

            // The dialog is shown only when the exporter asks for it and its provider can show
            // one; declining it makes the export not start.
            if (exporter.ShowOptions && exporter.ExportProvider.CanShowOptions)
                canStart = exporter.ShowOptionsDialog();
            else
                canStart = true;

            // The log and busy state change only when the export will start, so a declined dialog
            // leaves the source untouched; pending page requests are not cancelled here.
            if (canStart)
            {
                this._log.Clear();
                this.BusyState = BeldaTorSourceBusyState.Exporting;
            }
            return canStart;
        }

        object InternalExportAsync(object data)
        {
            // The activity is read from _mainActivity, which ExportAsyncEx assigns before starting
            // the task.
            var activity = (ExportActivity)this._mainActivity;

            try
            {
                activity.LongOperationThrowIfCancelled(0);
                InternalExport(activity.Exporter, activity);
                activity.Finished(null, null);
            }
            catch (Exception ex)
            {
                activity.Finished(null, ex);
            }
            return null;
        }

        internal void Export(Exporter exporter)
        {
            // A declined options dialog ends the call quietly with no log entry and no state
            // change.
            if (!BeginExport(exporter))
                return;

            try
            {
                try
                {
                    InternalExport(exporter, this);
                }
                catch (Exception ex)
                {
                    // A cancellation is logged and swallowed; other failures are logged and
                    // rethrown, and Ready is restored either way.
                    AddToLog(ex);
                    if (!(ex is OperationCanceledException))
                        throw;
                }
            }
            finally
            {
                if (!IsDisposed)
                    this.BusyState = BeldaTorSourceBusyState.Ready;
            }
        }

        internal IAsyncActionWithProgress<double> ExportAsyncEx(Exporter exporter)
        {
            lock (SyncObject)
            {

                // When the options dialog is declined no activity is created and null is returned,
                // so callers must handle a null operation.
                if (!BeginExport(exporter))
                    return null;

                var activity = new ExportActivity() { Owner = this, Exporter = exporter };
                activity.Task = new Task<object>(InternalExportAsync, activity.CancellationToken);
                this._mainActivity = activity;
                activity.Task.Start();

                return activity;
            }
        }
        
        internal Task ExportAsync(Exporter exporter)
        {
            var op = ExportAsyncEx(exporter);
            // Maps a declined export to a null Task rather than a completed one.
            return op == null ? null : ((ExportActivity)op).Task;
        }


        void BeginGetPage()
        {
            // Only disposal is checked; pages can be requested while a main activity such as
            // generation is running.
            if (IsDisposed)
                throw new InvalidOperationException();
        }

        C1Page InternalGetPageAsync(object data)
        {
            // The activity comes from the task state because several page requests can run at
            // once, unlike the single main activity.
            var activity = (GetPageActivity)data;
            C1Page page = null;
            try
            {
                activity.LongOperationThrowIfCancelled(0);
                page = InternalGetPage(activity.PageIndex, activity);
                activity.Finished(page, null);
                return page;
            }
            catch (Exception ex)
            {
                activity.Finished(null, ex);
                return null;
            }
        }

        /// <summary>
        /// Not tracked in Activities and not cancellable, and BusyState is not changed.
        /// </summary>
        internal C1Page GetPage(int pageIndex)
        {
            BeginGetPage();
            return InternalGetPage(pageIndex, SyncActivitiesContext.Instance);
        }
        internal Task<C1Page> GetPageAsync(int pageIndex)
        {
            return ((GetPageActivity)GetPageAsyncEx(pageIndex)).Task;

        }
        internal IAsyncOperationWithProgress<C1Page, double> GetPageAsyncEx(int pageIndex)
        {
            // Locks are taken in the order SyncObject then _activities, as in
            // GetBookmarkPositionAsyncEx.
            lock (SyncObject)
            {
                BeginGetPage();

                lock (_activities)
                {
                    // A second request for an index already pending returns the same activity, so
                    // both callers share one task and one GetPageCompleted event.
                    GetPageActivity activity = _activities.FindGetPageActivity(pageIndex);
                    if (activity != null)
                        return activity;

                    // create activity
                    activity = new GetPageActivity() { Owner = this, PageIndex = pageIndex };
                    activity.Task = new Task<C1Page>(InternalGetPageAsync, activity, activity.CancellationToken,
                        TaskCreationOptions.None);
                    // The activity is listed before Start while the lock is held, so its
                    // RemoveReferenceFromOwner cannot run until this method has released the lock
                    // and the entry exists.
                    _activities.AddGetPageActivity(activity);

                    activity.Task.Start();
                    return activity;
                }
            }
        }

        internal virtual C1Page GetLoadedPage(int pageIndex)
        {
            // The base returns null; overrides can return a page already held without starting a
            // request.
            return null;
        }

        internal bool IsPageLoading(int pageIndex)
        {
            // True only while a request for that index is listed; it becomes false once its
            // Finished runs or CancelActivities drops it before it starts.
            lock (_activities)
            {
                return _activities.FindGetPageActivity(pageIndex) != null;
            }
        }

        void BeginGetLinkTargetPosition()
        {
            // Only disposal is checked, as for page requests.
            if (IsDisposed)
                throw new InvalidOperationException();
        }

        C1BookmarkPosition InternalGetLinkTargetPositionAsync(object data)
        {
            // The activity comes from the task state because several link-target requests can run
            // at once.
            var activity = (GetLinkTargetPositionActivity)data;

            try
            {
                activity.LongOperationThrowIfCancelled(0);
                C1BookmarkPosition position = InternalGetLinkTargetPosition(activity.LinkTarget, activity);
                activity.Finished(position, null);
                return position;
            }
            catch (Exception ex)
            {
                activity.Finished(null, ex);
                return null;
            }
        }

        internal C1BookmarkPosition GetLinkTargetPosition(C1LinkTargetBase linkTarget)
        {
            BeginGetLinkTargetPosition();
            // Untracked and not cancellable, like the synchronous GetPage.
            return InternalGetLinkTargetPosition(linkTarget, SyncActivitiesContext.Instance);
        }

        internal IAsyncOperationWithProgress<C1BookmarkPosition, double> GetBookmarkPositionAsyncEx(C1LinkTargetBase linkTarget)
        {
            lock (SyncObject)
            {
                BeginGetLinkTargetPosition();

                lock (_activities)
                {
                    // Lookup uses Equals on the link target, so equal targets share a single
                    // pending activity and completed event.
                    GetLinkTargetPositionActivity activity = _activities.FindGetBookmarkPositionActivity(linkTarget);
                    if (activity != null)
                        return activity;

                    // create activity
                    activity = new GetLinkTargetPositionActivity() { Owner = this, LinkTarget = linkTarget };
                    activity.Task = new Task<C1BookmarkPosition>(InternalGetLinkTargetPositionAsync, activity,
                        activity.CancellationToken, TaskCreationOptions.None);
                    // Listed before Start under the lock, for the same reason as page requests.
                    _activities.AddGetLinkTargetPositionActivity(activity);

                    activity.Task.Start();
                    return activity;
                }
            }
        }

        internal Task<C1BookmarkPosition> GetBookmarkPositionAsync(C1LinkTargetBase linkTarget)
        {
            // Unwraps the underlying task from the returned activity.
            return ((GetLinkTargetPositionActivity)GetBookmarkPositionAsyncEx(linkTarget)).Task;
        }

        /// <summary>
        /// Gets a value indicating whether it is allowed to print document.
        /// </summary>
        internal virtual bool IsPrintAllowed()
        {
            // Printing additionally needs at least one page, so an empty or cleared document
            // cannot be printed.
            return _mainActivity == null && PageCount > 0;
        }

        void BeginPrint(C1PrintOptions options)
        {
            if (IsDisposed)
                throw new InvalidOperationException();

            if (!IsPrintAllowed())
                throw new InvalidOperationException();

            // Pending page and link-target requests are cancelled and awaited before the log is
            // cleared and the state becomes Printing.
            CancelActivities();

            this._log.Clear();
            this.BusyState = BeldaTorSourceBusyState.Printing;
        }

        internal void Print(C1PrintOptions options)
        {
            BeginPrint(options);
            try
            {
                // A cancellation ends the call quietly without a log entry; other exceptions
                // propagate, and Ready is restored in the finally block.
                LongOperationThrowIfCancelled(0);
                InternalPrint(options, this);
                OnLongOperation(1, false);
            }
            catch (Exception ex)
            {
                if (!(ex is OperationCanceledException))
                    throw;
            }
            finally
            {
                if (!IsDisposed)
                    this.BusyState = BeldaTorSourceBusyState.Ready;
            }
        }

        #endregion

        internal void ClearContent()
        {
            // The lock keeps clearing from interleaving with an *AsyncEx starter; a busy source is
            // refused rather than cancelled.
            lock (SyncObject)
            {
                if (IsDisposed)
                    throw new InvalidOperationException();
                if (IsBusy)
                    throw new InvalidOperationException();
                InternalClearContent();
                // The page events fire only when there were pages, but Dirty is set even when the
                // source was already empty.
                if (PageCount != 0)
                {
                    PageCount = 0;
                    FirePageCountChanged();
                }
                Dirty = true;
            }
        }

        internal void CancelAsync()
        {
            // The cancel request is made under the lock; if no main activity exists the call
            // returns at once, and page or link-target requests are not affected.
            lock (SyncObject)
            {
                if (IsDisposed)
                    throw new InvalidOperationException();
                if (_mainActivity != null)
                    _mainActivity.Cancel();
            }
            // Waits outside the lock, spinning with no sleep, until Finished clears _mainActivity
            // through Interlocked.Exchange.
            while (_mainActivity != null)
            {
                // wait until canceled
            }
        }

        internal virtual CustomAction GetHitTestAction(HitTestInfo hti)
        {
            // The base maps every hit-test to no action.
            return null;
        }

        /// <summary>
        /// Creates a position in the document that corresponds to a range that is bounded by two specified positions.
        /// </summary>
        /// <param name="startPosition">The first position in the document text flow. This position will comprise the start of the <see cref="BeldaTorRange" />.</param>
        /// <param name="endPosition">The second position in the document text flow. This position will comprise the end of the <see cref="BeldaTorRange" />.</param>
        /// <returns>The <see cref="BeldaTorRange" /> instance. Null, if any of positions specified is not on document flow.</returns>
        public BeldaTorRange GetDocumentRange(BeldaTorTextPosition startPosition, BeldaTorTextPosition endPosition)
        {
            // Only C1TextFragmentTextPosition arguments are handled; any other position type
            // throws NotImplementedException.
            C1TextFragmentTextPosition tp1 = startPosition as C1TextFragmentTextPosition;
            C1TextFragmentTextPosition tp2 = endPosition as C1TextFragmentTextPosition;

            if (tp1 == null || tp2 == null)
                throw new NotImplementedException();

            // Positions that compare equal with == span nothing, so no range is returned.
            if (tp1 == tp2)
                return null;

            // Both positions in one fragment give a fragment-local range from the start index to
            // the end index.
            if (tp1.Fragment == tp2.Fragment)
                return new C1FragmentDocumentRange(tp1.Fragment, tp1.Index, tp2.Index);

            // Positions in different fragments give a free-layout range running from the start
            // position to the end position.
            return new C1FreeLayoutDocumentRange((C1TextFragmentTextPosition)startPosition, (C1TextFragmentTextPosition)endPosition);
        }

        /// <summary>
        /// Creates a position in the document that corresponds to a word nearest to the specified position.
        /// </summary>
        /// <param name="position">The position to find nearest word for.</param>
        /// <returns>The <see cref="BeldaTorRange" /> instance. Null, if position specified is not on document flow.</returns>
        public BeldaTorRange GetWordDocumentRange(BeldaTorTextPosition position)
        {
            // Positions of any other type give null rather than an exception.
            C1TextFragmentTextPosition tp = position as C1TextFragmentTextPosition;

            if (tp == null)
                return null;

            string text = tp.Fragment.GetText();
            // An index at or past the end is clamped to the last character.
            int index = tp.Index < text.Length ? tp.Index : text.Length - 1;
            // The run is grown in both directions while characters share the letter-or-digit class
            // of the one at index, so spaces and punctuation are selected as a run too. Example:
            // "ab cd" at index 4 gives start 2 and end 5, the range [3, 5) or "cd"; index 2 gives
            // the single space [2, 3).
            bool isLetterOrDigit = char.IsLetterOrDigit(text, index);

            int start = index - 1;
            while (start >= 0 && char.IsLetterOrDigit(text, start) == isLetterOrDigit)
                --start;

            var end = index + 1;
            while (end < text.Length && char.IsLetterOrDigit(text, end) == isLetterOrDigit)
                ++end;

            // start stops one before the run and end one past it, hence start + 1 and end.
            return new C1FragmentDocumentRange(tp.Fragment, start + 1, end);
        }

        /// <summary>
        /// Draws the specified document page on the provided <see cref="C1Graphics" />.
        /// </summary>
        /// <param name="graphics">The instance of the <see cref="C1Graphics" /> class to draw on.</param>
        /// <param name="pageIndex">Zero-based index of the page to draw.</param>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void DrawPage(C1Graphics graphics, int pageIndex)
        {
            // Uses the synchronous, untracked GetPage, so the call blocks until the page is
            // available, and the page is drawn at the zero origin with default attributes.
            C1Page page = GetPage(pageIndex);
            // draws using global coordinates;
            // note that standard order of base draw attributes is used
            page.Draw(graphics, Utils.ZeroPoint, null, null, DrawAttrs.Default);
        }
    }
}
