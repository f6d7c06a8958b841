using C1.Xaml.Document.Export;
using C1.Xaml.Document.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Windows.Foundation;
using Windows.Graphics.Printing;

namespace C1.Xaml.Document
{
	/// <summary>
	/// Represents an abstract base class for document sources.
	/// </summary>
	public abstract class BeldaTorSource : IDisposable, IExecutionContext, IC1PageOwner
	{
		const bool c_DefAsyncMethodsUseAwaitPattern = true;
		private bool _asyncMethodsUseAwaitPattern = true;
		private C1PrintOptions _defaultPrintOptions = new C1PrintOptions();

		private bool _isDisposed;
		private bool _dirty;
		private int _pageCount;
		private object _syncObject;
		private ActivityBase _mainActivity;
		private Activities _activities;
		private BeldaTorSourceBusyState _busyState;
		private bool _paginated;
		private LogEntryList _log;
		private ParameterCollection _parameters;

		/// <summary>
		/// Initializes a new instance of the <see cref="BeldaTorSource"/> class.
		/// </summary>
		public BeldaTorSource()
		{
			Init();
		}

		#region XAML serialization

		private bool ShouldSerializePaginated()
		{
			// Compares with the type-specific default, so a subclass that overrides
			// GetDefPaginated serializes only the values that differ from it.
			return _paginated != this.GetDefPaginated();
		}

		private void ResetPaginated()
		{
			_paginated = this.GetDefPaginated();
		}

		#endregion
		#region Async activities

		/// <summary>
		/// Turns a cancel request from the LongOperation handlers into OperationCanceledException,
		/// which the callers log and treat as cancellation instead of failure.
		/// </summary>
		private void LongOperationThrowIfCancelled(double complete)
		{
			if (!OnLongOperation(complete, true)) throw new OperationCanceledException();
		}

		private void CancelActivities()
		{
			lock (_activities)
			{
				_activities.Cancel();
			}
			// Spins outside the _activities lock because each activity removes itself from the
			// lists under that same lock. Activities cancelled while still WaitingToRun were
			// already removed above, so only the started ones are waited for.
			while (_activities.HasUnfinishedActivities())
			{
				// Loop until all activities finish (Finished() will remove them).
			}
		}

		#endregion

		internal bool IsExporting()
		{
			return _mainActivity is ExportActivity;
		}

		internal bool IsValidatingParameters()
		{
			return _mainActivity is ValidateParametersActivity;
		}

		#region PageCount methods

		/// <summary>
		/// Raises events only when the count actually changes. Resetting an already empty source is
		/// silent.
		/// </summary>
		internal void ResetPageCount()
		{
			if (PageCount != 0)
			{
				PageCount = 0;
				FirePageCountChanged();
			}
		}

		#endregion

		internal virtual bool GetDefPaginated()
		{
			return true;
		}

		#region Handlers of BeldaTorSource.DefaultPrintOptions

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeDefaultPrintOptions()
		{
			return _defaultPrintOptions.ShouldSerialize();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected void ResetDefaultPrintOptions()
		{
			_defaultPrintOptions.Reset();
		}

		#endregion

		#region Dispose, initialization

		/// <summary>
		/// Disposes this <see cref="BeldaTorSource"/>.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			// Disposal is guarded by SyncObject and the _isDisposed flag, so InternalDispose runs
			// at most once even with concurrent calls. Running activities are not cancelled here.
			// Their completion events are skipped afterwards because every On... raiser checks
			// IsDisposed.
			lock (SyncObject)
			{
				if (IsDisposed) return;
				_isDisposed = true;
				InternalDispose();
			}
		}

		/// <summary>
		/// Initialize base BeldaTorSource member data to their defaults.
		/// </summary>
		protected virtual void Init()
		{
			_log = new LogEntryList();

			_parameters = CreateParametersCollection();

			// Overrides any value set before Init, restoring the await-pattern default of true.
			_asyncMethodsUseAwaitPattern = c_DefAsyncMethodsUseAwaitPattern;

			_busyState = BeldaTorSourceBusyState.Ready;
			_syncObject = new Object();
			_activities = new Activities();
			_paginated = GetDefPaginated();
		}

		#endregion
		#region Additional initializations that depends on another entities

		/// <summary>
		/// Create an object of the <see cref="ParameterCollection"/> type or of its descendant type.
		/// </summary>
		/// <returns></returns>
		protected virtual ParameterCollection CreateParametersCollection()
		{
			return new ParameterCollection() { Owner = this };
		}

		#endregion

		#region Events

		/// <summary>
		/// Raises the <see cref="LongOperation"/> event.
		/// </summary>
		protected internal virtual bool OnLongOperation(double complete, bool canCancel)
		{
			// Without subscribers, or once disposed, the operation is always allowed to continue.
			if (!IsDisposed && LongOperation != null)
			{
				LongOperationEventArgs e = new LongOperationEventArgs(complete, canCancel);
				LongOperation?.Invoke(this, e);
				// A handler's Cancel request is honoured only when the caller said cancellation is
				// allowed. For example, the final report with canCancel false always returns true.
				return !e.CanCancel || !e.Cancel;
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// Raises the <see cref="PagesLoaded"/> event.
		/// </summary>
		protected virtual void OnPagesLoaded(int startIndex, int count)
		{
			if (!IsDisposed && PagesLoaded != null)
				PagesLoaded(this, new PagesLoadedEventArgs(startIndex, count));
		}

		/// <summary>
		/// Raises the <see cref="PagesClear"/> event.
		/// </summary>
		protected virtual void OnPagesClear()
		{
			if (!IsDisposed && PagesClear != null)
				PagesClear(this, EventArgs.Empty);
		}

		/// <summary>
		/// Raises the <see cref="DirtyChanged"/> event.
		/// </summary>
		protected void OnDirtyChanged()
		{
			if (!IsDisposed && DirtyChanged != null)
				DirtyChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Raises the <see cref="BusyStateChanged"/> event.
		/// </summary>
		protected virtual void OnBusyStateChanged()
		{
			if (!IsDisposed && BusyStateChanged != null)
				BusyStateChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Raises the <see cref="PageCountChanged"/> event.
		/// </summary>
		protected virtual void OnPageCountChanged()
		{
			if (!IsDisposed && PageCountChanged != null)
				PageCountChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Raises the <see cref="GenerateCompleted"/> event.
		/// </summary>
		protected virtual void OnGenerateCompleted(Exception exception)
		{
			// Cancellation is reported through the Cancelled flag with a null Error, so handlers
			// do not treat it as a failure.
			if (!IsDisposed && this.GenerateCompleted != null)
				this.GenerateCompleted(this, new AsyncCompletedEventArgs
					(
						(exception is OperationCanceledException) ? null : exception,
						(exception is OperationCanceledException), null
					));
		}

		/// <summary>
		/// Raises the <see cref="ExecuteActionCompleted"/> event.
		/// </summary>
		internal virtual void OnExecuteActionCompleted(BeldaTorAction action, C1BookmarkPosition position, Exception exception)
		{
			if (!IsDisposed && ExecuteActionCompleted != null)
				ExecuteActionCompleted(this, new ExecuteActionCompletedEventArgs
					(
						action,
						position,
						(exception is OperationCanceledException) ? null : exception,
						(exception is OperationCanceledException)
					));
		}

		/// <summary>
		/// Raises the <see cref="ValidateParametersCompleted"/> event.
		/// </summary>
		protected virtual void OnValidateParametersCompleted(List<ParameterValidationError> errors, Exception exception)
		{
			if (!IsDisposed && ValidateParametersCompleted != null)
				ValidateParametersCompleted(this, new ValidateParametersCompletedEventArgs
					(
						errors,
						(exception is OperationCanceledException) ? null : exception,
						(exception is OperationCanceledException)
					));
		}

		/// <summary>
		/// Raises the <see cref="GetPageCompleted"/> event.
		/// </summary>
		protected virtual void OnGetPageCompleted(int pageIndex, C1Page page, Exception exception)
		{
			// Unlike the other completion events, the page and link events pass the
			// OperationCanceledException as Error as well as setting Cancelled.
			if (!IsDisposed && GetPageCompleted != null)
				GetPageCompleted(this, new GetPageCompletedEventArgs(pageIndex, page, exception, exception is OperationCanceledException));
		}

		/// <summary>
		/// Raises the <see cref="GetLinkTargetPositionCompleted"/> event.
		/// </summary>
		protected virtual void OnGetLinkTargetPositionCompleted(C1LinkTargetBase linkTarget, C1BookmarkPosition position, Exception exception)
		{
			if (!IsDisposed && GetLinkTargetPositionCompleted != null)
				GetLinkTargetPositionCompleted(this, new GetLinkTargetPositionCompletedEventArgs(linkTarget, position, exception, exception is OperationCanceledException));
		}

		/// <summary>
		/// Raises the <see cref="ExportCompleted"/> event.
		/// </summary>
		protected virtual void OnExportCompleted(ExportFilter exporter, Exception exception)
		{
			if (!IsDisposed && ExportCompleted != null)
				ExportCompleted(this, new ExportCompletedEventArgs
					(
						exporter,
						(exception is OperationCanceledException) ? null : exception,
						(exception is OperationCanceledException)
					));
		}

		/// <summary>
		/// Raises the <see cref="SecurityError"/> event.
		/// </summary>
		protected virtual bool OnSecurityError(string path, int failedAttemptCount)
		{
			// With no handler, or once disposed, the answer is "do not retry", so the
			// SecurityException is rethrown.
			if (IsDisposed || SecurityError == null) return false;
			SecurityErrorEventArgs e = new SecurityErrorEventArgs(path, failedAttemptCount);
			SecurityError(this, e);
			return e.Retry;
		}

		/// <summary>
		/// PageCountChanged is always raised before PagesClear. When the count is 0, the page table
		/// is known to be empty by the time PagesClear handlers run.
		/// </summary>
		protected void FirePageCountChanged()
		{
			if (IsDisposed) return;

			OnPageCountChanged();

			if (PageCount == 0)
			{
				OnPagesClear(); // Call OnPagesClear() after PageCountChanged event (because page table will be empty surely when PageCount = 0).
			}
		}

		#endregion

		internal virtual void InternalCancel()
		{
		}

		internal virtual void InternalDispose()
		{
		}

		internal Object SyncObject
		{
			get { return _syncObject; }
		}

		/// <summary>
		/// Context for the synchronous Get... and Validate calls: it cannot be cancelled, and
		/// progress reports are always accepted without raising events.
		/// </summary>
		private class SyncActivitiesContext : IExecutionContext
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

		#region Activities

		/// <summary>
		/// Base for every background operation. Subclasses decide how the owner forgets them and
		/// which completion event is raised.
		/// </summary>
		private abstract class DocumentSourceActivity<TResult> : Activity<TResult>
		{
			public BeldaTorSource Owner;

			protected abstract void RemoveReferenceFromOwner();
			protected abstract void DoOnCompleted(TResult result, Exception error);

			protected virtual bool SetBusyStateToReady
			{
				get { return false; }
			}

			protected virtual void InternalFinished()
			{
			}

			/// <summary>
			/// Single completion point for every background activity. It sets the status and log
			/// entry, then resets the owner's state, raises OnCompleted and the typed completion
			/// event, and disposes the activity. When AsyncMethodsUseAwaitPattern is true it
			/// finally rethrows the error so that the task faults. Cancellation also counts as an
			/// error here and is rethrown.
			/// </summary>
			public void Finished(TResult result, Exception error)
			{
				if (error == null)
				{
					// Reports 100% only on success, with canCancel false, so that a handler cannot
					// cancel an operation that has already ended.
					OnLongOperation(1, false);
					Status = AsyncStatus.Completed;
					Exception = null;
				}
				else if (error is OperationCanceledException)
				{
					Status = AsyncStatus.Canceled;
					Exception = null;
					Owner.AddToLog(error); // LogEntrySeverity.Cancelled 
				}
				else
				{
					Status = AsyncStatus.Error;
					Exception = error;
					Owner.AddToLog(error); // LogEntrySeverity.Critical 
				}

				#region Reset activity

				// Only long operations (generate, export, execute action) set the busy state back
				// to Ready. Validation and page or link lookups never changed it.
				if (SetBusyStateToReady)
				{
					// _busyState is written directly instead of through BusyState, so that
					// OnBusyStateChanged is raised only after the main-activity reference is
					// cleared. Handlers of BusyStateChanged can therefore start a new operation,
					// because the Is...Allowed checks test _mainActivity == null.
					if (!Owner.IsDisposed)
						Owner._busyState = BeldaTorSourceBusyState.Ready;
					RemoveReferenceFromOwner();
					if (!Owner.IsDisposed)
						Owner.OnBusyStateChanged();
				}
				else
				{
					RemoveReferenceFromOwner();
				}

				// Runs after the reference is removed and before the completion events. For
				// GenerateActivity this clears Dirty, so GenerateCompleted handlers already see
				// Dirty == false.
				InternalFinished();

				OnCompleted();

				#endregion

				DoOnCompleted(result, error);
				Dispose();

				// The activity is already disposed and removed at this point, so a rethrown error
				// only faults the task. It no longer affects the owner's state.
				if (error != null && Owner.AsyncMethodsUseAwaitPattern)
					throw error;
			}
		}

		private abstract class MainActivity<TResult> : DocumentSourceActivity<TResult>
		{
			/// <summary>
			/// Interlocked write so that the spin in CancelAsync, which reads the field without a
			/// lock, sees the cleared value.
			/// </summary>
			protected override void RemoveReferenceFromOwner()
			{
				Interlocked.Exchange(ref Owner._mainActivity, null);
			}
		}

		private abstract class LongOperationActivity<TResult> : MainActivity<TResult>
		{
			protected override bool SetBusyStateToReady
			{
				get { return true; }
			}

			/// <summary>
			/// A cancel from either the activity's own progress handling or the source's
			/// LongOperation handlers stops the operation.
			/// </summary>
			public override bool OnLongOperation(double complete, bool canCancel)
			{
				if (!base.OnLongOperation(complete, canCancel)) return false;
				return Owner.OnLongOperation(complete, canCancel);
			}
		}

		private class GenerateActivity : LongOperationActivity<Object>
		{
			protected override void InternalFinished()
			{
				Owner.Dirty = false;
			}
			protected override void DoOnCompleted(Object result, Exception error)
			{
				Owner.OnGenerateCompleted(error);
			}
		}

		private class ExportActivity : LongOperationActivity<Object>
		{
			public ExportFilter Exporter;
			protected override void DoOnCompleted(Object result, Exception error)
			{
				Owner.OnExportCompleted(Exporter, error);
			}
		}

		private class ExecuteActionActivity : LongOperationActivity<C1BookmarkPosition>
		{
			public BeldaTorAction Action;
			protected override void DoOnCompleted(C1BookmarkPosition result, Exception error)
			{
				Owner.OnExecuteActionCompleted(Action, result, error);
			}
		}

		/// <summary>
		/// Validation is a main activity, so it blocks other main operations, but it does not
		/// change BusyState.
		/// </summary>
		private class ValidateParametersActivity : MainActivity<List<ParameterValidationError>>
		{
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

		/// <summary>
		/// Tracks the concurrent page and link lookups. Callers must hold a lock on this instance
		/// while using it.
		/// </summary>
		private class Activities
		{
			private List<GetPageActivity> _getPageActivities =
				new List<GetPageActivity>();
			private List<GetLinkTargetPositionActivity> _getLinkTargetPositionActivities =
				new List<GetLinkTargetPositionActivity>();

			public void RemoveGetLinkTargetPositionActivity(GetLinkTargetPositionActivity activity)
			{
				_getLinkTargetPositionActivities.Remove(activity);
			}

			public void AddGetLinkTargetPositionActivity(GetLinkTargetPositionActivity activity)
			{
				_getLinkTargetPositionActivities.Add(activity);
			}

			public GetLinkTargetPositionActivity FindGetBookmarkPositionActivity(C1LinkTargetBase linkTarget)
			{
				for (Int32 i = 0; i < _getLinkTargetPositionActivities.Count; i++)
				{
					GetLinkTargetPositionActivity a = _getLinkTargetPositionActivities[i];
					if (a.LinkTarget.Equals(linkTarget)) return a;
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

			public GetPageActivity FindGetPageActivity(Int32 pageIndex)
			{
				for (Int32 i = 0; i < _getPageActivities.Count; i++)
				{
					GetPageActivity a = _getPageActivities[i];
					if (a.PageIndex == pageIndex) return a;
				}
				return null;
			}

			public void Cancel()
			{
				// Walks backwards so that RemoveAt(i) does not shift entries that have not been
				// visited yet. Only tasks still WaitingToRun are dropped here. Running tasks stay
				// in the list until their own Finished removes them, so HasUnfinishedActivities
				// stays true until they really end.
				for (Int32 i = _getPageActivities.Count - 1; i >= 0; i--)
				{
					GetPageActivity a = _getPageActivities[i];
					if (a.Task.Status == TaskStatus.WaitingToRun)
					{
						_getPageActivities.RemoveAt(i);
					}
					// Cancel is still called on a removed, not-yet-started activity so that its
					// task is marked cancelled and anyone awaiting it is released.
					a.Cancel();
				}
				for (Int32 i = _getLinkTargetPositionActivities.Count - 1; i >= 0; i--)
				{
					GetLinkTargetPositionActivity a = _getLinkTargetPositionActivities[i];
					if (a.Task.Status == TaskStatus.WaitingToRun)
					{
						_getLinkTargetPositionActivities.RemoveAt(i);
					}
					a.Cancel();
				}
			}

			public bool HasUnfinishedActivities()
			{
				return _getPageActivities.Count > 0 || _getLinkTargetPositionActivities.Count > 0;
			}
		}

		#endregion

		#region Public virtual interface (used by plug-ins)

		/// <summary>
		/// Gets current document source features.
		/// </summary>
		public abstract BeldaTorSourceFeatures Features { get; }

		/// <summary>
		/// Gets the name of the document.
		/// </summary>
		public abstract string DocumentName { get; }

		/// <summary>
		/// Gets the document of the document source.
		/// </summary>
		public abstract BeldaTor Document { get; }

		/// <summary>
		/// Gets or sets the page settings of the document.
		/// </summary>
		public abstract C1PageSettings PageSettings { get; set; }

		/// <summary>
		/// Gets or sets the network credential used by the document source.
		/// </summary>
		public abstract NetworkCredential Credential { get; set; }

		/// <summary>
		/// Gets most important properties of a document source (used by ASP.NET MVC serializer).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract BeldaTorSourceContext GetContext();

		/// <summary>
		/// Restores most important properties of a document source (used by ASP.NET MVC serializer).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract void SetContext(BeldaTorSourceContext context);

		abstract internal void InternalClearContent();

		abstract internal void InternalGenerate(IExecutionContext context);

		abstract internal C1BookmarkPosition InternalExecuteAction(BeldaTorAction action, IExecutionContext context);

		abstract internal void InternalValidateParameters(List<ParameterValidationError> errors, IExecutionContext context);

		abstract internal void InternalExport(ExportFilter exporter, IExecutionContext context);

		abstract internal C1Page InternalGetPage(int pageIndex, IExecutionContext context);

		abstract internal C1BookmarkPosition InternalGetLinkTargetPosition(C1LinkTargetBase linkTarget, IExecutionContext context);

		#endregion
		#region Public interface

		/// <summary>
		/// Disposes this <see cref="BeldaTorSource"/>.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Adds an exception to the log and makes a log entry if the combination of <b>document</b> and <b>logging</b> level permits.
		/// </summary>
		/// <returns>The log entry that was made in the log (or <c>null</c>).</returns>
		public LogEntry AddToLog(Exception ex)
		{
			// A cancellation entry has no exception and an empty message.
			if (ex is OperationCanceledException)
				return _log.Add(LogEntrySeverity.Cancelled, null, String.Empty);
			else
				return _log.Add(LogEntrySeverity.Critical, ex, ex.Message);
		}

		/// <summary>
		/// Adds a message to the log and makes a log entry if the combination of <b>document</b> and <b>logging</b> level permits.
		/// </summary>
		/// <returns>The log entry that was made in the log (or <c>null</c>).</returns>
		public LogEntry AddToLog(LogEntrySeverity severity, string message)
		{
			return _log.Add(severity, null, message);
		}

		/// <summary>
		/// Adds a formatted message to the log and makes a log entry if the combination of <b>document</b> and <b>logging</b> level permits.
		/// </summary>
		/// <returns>The log entry that was made in the log (or <c>null</c>).</returns>
		public LogEntry AddToLog(LogEntrySeverity severity, string format, params Object[] args)
		{
			// Formatting errors from String.Format propagate to the caller. Nothing is logged in
			// that case.
			return _log.Add(severity, null, String.Format(format, args));
		}

		public BeldaTorRange GetWordDocumentRange(BeldaTorTextPosition position,
			IC1TextMeasurementContext textMeasurementContext)
		{
			if (position == null) return null;
			IC1TextFragment textFragment = position.RenderFragment as IC1TextFragment;
			if (textFragment != null)
				return textFragment.GetWordDocumentRange
					(position, textMeasurementContext);
			return null;
		}

		public virtual BeldaTorRange GetDocumentRange(
			BeldaTorTextPosition startPosition, BeldaTorTextPosition endPosition,
			IC1TextMeasurementContext textMeasurementContext)
		{
			// A null or identical start and end gives no range.
			if (startPosition == null ||
				endPosition == null ||
				startPosition == endPosition) return null;

			// Both ends in one fragment: that fragment builds the range. A non-text fragment gives
			// null.
			if (startPosition.RenderFragment == endPosition.RenderFragment)
			{
				IC1TextFragment textFragment = startPosition.RenderFragment as IC1TextFragment;
				if (textFragment != null)
					return textFragment.GetDocumentRange(startPosition, endPosition, textMeasurementContext);
				return null;
			}

			return C1FreeLayoutDocumentRange.Create(startPosition, endPosition, textMeasurementContext, this);
		}

		public virtual BeldaTorRange GetWholeDocumentRange(IC1TextMeasurementContext textMeasurementContext)
		{
			return C1FreeLayoutDocumentRange.Create(textMeasurementContext, this);
		}

		public virtual BeldaTorRange GetPageDocumentRange(C1Page page, IC1TextMeasurementContext textMeasurementContext)
		{
			return C1FreeLayoutDocumentRange.Create(textMeasurementContext, page);
		}

		/// <summary>
		/// Sends the rendering commands to a specified graphics for drawing a page with a given page number.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void DrawPage(C1Graphics graphics, int pageIndex)
		{
			// Loads the page synchronously, so this call can block while the page is produced.
			C1Page page = GetPage(pageIndex);
			page.Draw(graphics, Utils.ZeroPoint, null, null, DrawAttrs.Default);
		}

		/// <summary>
		/// Determines whether there is an active main asynchronous operation.
		/// </summary>
		/// <returns>Returns <c>true</c> if there is an active main asynchronous operation; otherwise, <c>false</c>.</returns>
		/// <remarks>
		/// Every step during a generation, export, validation, etc.,  may be long.<br/>
		/// Obviously, async methods should be used.<br/>
		/// There may be more than one asynchronous operation in progress, but only one of them can be the main one.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsAsyncOperationActive()
		{
			return _mainActivity != null;
		}

		#region Generate methods

		/// <summary>
		/// Prepares for document generation.  This method is called from non-threaded and sync generation methods.
		/// </summary>
		internal virtual void BeginGenerate()
		{
			// Checks run in this order: disposed, then a main operation in progress. Only after
			// both pass are pending page and link lookups cancelled and awaited, the log cleared,
			// and the state switched to Generating.
			if (IsDisposed) throw new InvalidOperationException();
			if (!IsGenerateAllowed()) throw new InvalidOperationException();

			// Pending page and link lookups belong to the old document, so they are cancelled
			// before generation replaces it.
			CancelActivities();

			_log.Clear();
			BusyState = BeldaTorSourceBusyState.Generating;
			ResetPageCount();
		}

		/// <summary>
		/// This method is called from BeldaTorSource.GenerateAsync.
		/// </summary>
		private Object InternalGenerateAsync()
		{
			// Reads the activity from _mainActivity instead of from a task argument. This relies
			// on GenerateAsyncEx assigning _mainActivity before it calls Task.Start.
			GenerateActivity activity = (GenerateActivity)_mainActivity;
			try
			{
				activity.LongOperationThrowIfCancelled(0);
				Int32 failedAttemptCount = 0;
				while (true)
				{
					try
					{
						// Finished is called inside the retry loop, on success only. If Finished
						// rethrows (await pattern), the SecurityException filter does not catch
						// it. It falls to the outer catch instead, which would call Finished a
						// second time with that error.
						InternalGenerate(activity);
						activity.Finished(null, null);
						break;
					}
					catch (SecurityException ex)
					{
						if (!OnSecurityError(ex.Path, failedAttemptCount))
							throw;
						++failedAttemptCount;
					}
				}
			}
			catch (Exception ex)
			{
				// Also reached for OperationCanceledException thrown by the initial progress
				// check, so cancelling before generation starts still completes the activity as
				// Canceled.
				activity.Finished(null, ex);
				return null;
			}
			return null;
		}

		/// <summary>
		/// Indicates whether the current state allows the new document generation.
		/// </summary>
		public virtual bool IsGenerateAllowed()
		{
			return _mainActivity == null;
		}

		/// <summary>
		/// Performs synchronous document generation.
		/// </summary>
		public void Generate()
		{
			BeginGenerate();

			try
			{
				Int32 failedAttemptCount = 0;
				while (true)
				{
					try
					{
						// The progress check sits inside the retry loop, so a handler can cancel
						// before each retry.
						LongOperationThrowIfCancelled(0);
						InternalGenerate(this);
						OnLongOperation(1, false);
						break;
					}
					catch (SecurityException ex)
					{
						if (!OnSecurityError(ex.Path, failedAttemptCount))
							throw;
						++failedAttemptCount;
					}
				}
			}
			catch (Exception ex)
			{
				AddToLog(ex);
				// A cancelled synchronous generation returns normally after logging. Only real
				// failures reach the caller.
				if (!(ex is OperationCanceledException)) throw;
			}
			finally
			{
				// Dirty is cleared even after a failure or cancellation, since generation was
				// attempted.
				if (!IsDisposed)
				{
					BusyState = BeldaTorSourceBusyState.Ready;
					Dirty = false;
				}
			}
		}

		/// <summary>
		/// Performs asynchronous document generation.
		/// </summary>
		public IAsyncActionWithProgress<Double> GenerateAsyncEx()
		{
			lock (SyncObject)
			{
				#region Allow only one operation at a time

				BeginGenerate();

				GenerateActivity activity = new GenerateActivity() { Owner = this };
				// The task is created unstarted so that _mainActivity can be assigned first. The
				// task body reads the activity back from that field.
				activity.Task = new Task<Object>(InternalGenerateAsync, activity.CancellationToken);
				// Setting _mainActivity before Start makes IsGenerateAllowed and the other
				// Is...Allowed checks fail for every later caller until Finished clears it.
				_mainActivity = activity;
				activity.Task.Start();

				return activity;

				#endregion
			}
		}

		/// <summary>
		/// Performs asynchronous document generation.
		/// </summary>
		public Task GenerateAsync()
		{
			return ((GenerateActivity)GenerateAsyncEx()).Task;
		}

		#endregion

		#region ExecuteAction methods

		/// <summary>
		/// Indicates whether the current state allows the action execute.
		/// </summary>
		internal virtual bool IsExecuteActionAllowed()
		{
			return _mainActivity == null;
		}

		/// <summary>
		/// Prepares for action execution.  This method is called from synchronous and asynchronous execute methods.
		/// </summary>
		private void BeginExecuteAction(BeldaTorAction action)
		{
			if (IsDisposed) throw new InvalidOperationException();
			if (!IsExecuteActionAllowed()) throw new InvalidOperationException();

			CancelActivities();

			BusyState = BeldaTorSourceBusyState.Generating;
		}

		/// <summary>
		/// This method is called from ExecuteActionAsync activity.
		/// </summary>
		private C1BookmarkPosition InternalExecuteActionAsync(object data)
		{
			// Same rule as for generation: the activity is read from _mainActivity, which is
			// assigned before the task starts.
			ExecuteActionActivity activity = (ExecuteActionActivity)_mainActivity;
			try
			{
				LongOperationThrowIfCancelled(0);
				C1BookmarkPosition pos = InternalExecuteAction(activity.Action, activity);
				activity.Finished(pos, null);
				return pos;
			}
			catch (Exception ex)
			{
				activity.Finished(null, ex);
				return null;
			}
		}

		/// <summary>
		/// Performs synchronous execute action operation.
		/// </summary>
		/// <returns>Position of the action result or <c>null</c> if the action has no results.</returns>
		public C1BookmarkPosition ExecuteAction(BeldaTorAction action)
		{
			BeginExecuteAction(action);

			try
			{
				// Uses the source's own LongOperation handlers, because the synchronous path has
				// no activity.
				LongOperationThrowIfCancelled(0);
				var pos = InternalExecuteAction(action, this);
				OnLongOperation(1, false);
				return pos;
			}
			catch (Exception ex)
			{
				AddToLog(ex);
				if (!(ex is OperationCanceledException)) throw;
			}
			finally
			{
				if (!IsDisposed)
				{
					BusyState = BeldaTorSourceBusyState.Ready;
				}
			}

			// Reached only after a cancellation, which is logged and swallowed.
			return null;
		}

		/// <summary>
		/// Performs asynchronous execute action operation.
		/// </summary>
		public IAsyncOperationWithProgress<C1BookmarkPosition, Double> ExecuteActionAsyncEx(BeldaTorAction action)
		{
			lock (SyncObject)
			{
				BeginExecuteAction(action);

				ExecuteActionActivity activity =
					new ExecuteActionActivity() { Owner = this, Action = action };
				activity.Task = new Task<C1BookmarkPosition>(InternalExecuteActionAsync, activity.CancellationToken);

				_mainActivity = activity;
				activity.Task.Start();

				return activity;
			}
		}

		/// <summary>
		/// Performs asynchronous execute action operation.
		/// </summary>
		public Task<C1BookmarkPosition> ExecuteActionAsync(BeldaTorAction action)
		{
			return ((ExecuteActionActivity)ExecuteActionAsyncEx(action)).Task;
		}

		#endregion

		#region ValidateParameters methods

		/// <summary>
		/// Indicates whether the current state allows the parameters validation.
		/// </summary>
		internal bool IsValidateParametersAllowed()
		{
			return (_mainActivity == null);
		}

		/// <summary>
		/// Prepares for parameters validation.  This method is called from synchronous and asynchronous validation methods.
		/// </summary>
		private void BeginValidateParameters()
		{
			if (IsDisposed) throw new InvalidOperationException();
			if (!IsValidateParametersAllowed()) throw new InvalidOperationException();
		}

		private List<ParameterValidationError> DoValidateParameters(IExecutionContext context)
		{
			// Always returns a list, possibly empty. An empty list means no errors were found.
			List<ParameterValidationError> errors = new List<ParameterValidationError>();
			InternalValidateParameters(errors, context);
			return errors;
		}

		/// <summary>
		/// This method is called from InternalValidateParametersAsync activity.
		/// </summary>
		private List<ParameterValidationError> InternalValidateParametersAsync(object data)
		{
			// The task is created with the activity as its state argument, but the body still
			// reads _mainActivity, which was assigned before Start.
			ValidateParametersActivity activity = (ValidateParametersActivity)_mainActivity;
			List<ParameterValidationError> errors = null;
			try
			{
				activity.LongOperationThrowIfCancelled(0);
				Int32 failedAttemptCount = 0;
				while (true)
				{
					try
					{
						errors = DoValidateParameters(activity);
						activity.Finished(errors, null);
						break;
					}
					catch (SecurityException ex)
					{
						if (!OnSecurityError(ex.Path, failedAttemptCount))
							throw;
						++failedAttemptCount;
					}
				}
			}
			catch (Exception ex)
			{
				activity.Finished(null, ex);
				return null;
			}
			return errors;
		}

		/// <summary>
		/// Validates the current instance of the <see cref="BeldaTorSource"/> class and returns the list of errors.
		/// </summary>
		/// <returns>List of errors or <c>null</c> if everything is fine.</returns>
		public List<ParameterValidationError> ValidateParameters()
		{
			BeginValidateParameters();

			Int32 failedAttemptCount = 0;
			List<ParameterValidationError> result;
			while (true)
			{
				try
				{
					// The synchronous path uses a context with no cancellation and no progress
					// events. Unlike generation, validation does not change BusyState or clear the
					// log.
					result = DoValidateParameters(SyncActivitiesContext.Instance);
				}
				catch (SecurityException ex)
				{
					if (!OnSecurityError(ex.Path, failedAttemptCount))
						throw;
					++failedAttemptCount;
					// Retries the validation after the handler asked to retry. break below is
					// reached only on success.
					continue;
				}
				break;
			}
			return result;
		}

		/// <summary>
		/// Validates the current instance of the <see cref="BeldaTorSource"/> class and returns the list of errors asynchronously.
		/// </summary>
		public IAsyncOperationWithProgress<List<ParameterValidationError>, Double> ValidateParametersAsyncEx()
		{
			lock (SyncObject)
			{
				BeginValidateParameters();

				ValidateParametersActivity activity = new ValidateParametersActivity() { Owner = this };
				activity.Task = new Task<List<ParameterValidationError>>
					(InternalValidateParametersAsync, activity, activity.CancellationToken);

				_mainActivity = activity;
				activity.Task.Start();

				return activity;
			}
		}

		/// <summary>
		/// Validates the current instance of the <see cref="BeldaTorSource"/> class and returns the list of errors asynchronously.
		/// </summary>
		/// <returns>List of errors or <c>null</c> if everything is fine.</returns>
		public Task<List<ParameterValidationError>> ValidateParametersAsync()
		{
			return ((ValidateParametersActivity)ValidateParametersAsyncEx()).Task;
		}

		#endregion

		#region Export methods

		virtual internal void InternalSetupExporter(ExportFilter exporter)
		{
		}

		/// <summary>
		/// Indicates whether the current state allows the document export.
		/// </summary>
		virtual internal bool IsExportAllowed()
		{
			return (_mainActivity == null);
		}

		/// <summary>
		/// Prepares for export.  This method is called from synchronous and asynchronous export methods.
		/// </summary>
		private bool BeginExport(ExportFilter exporter)
		{
			if (IsDisposed) throw new InvalidOperationException();
			if (!IsExportAllowed()) throw new InvalidOperationException();

			// The exporter is attached before InternalSetupExporter and the options dialog, so
			// that both can read this source.
			exporter.DocumentSource = this;
			InternalSetupExporter(exporter);

			bool consent;
			if (exporter.ShowOptions && exporter.ExportProvider.CanShowOptions)
				consent = exporter.ShowOptionsDialog();
			else
				consent = true;

			if (consent)
			{
				_log.Clear();
				BusyState = BeldaTorSourceBusyState.Exporting;
			}
			else
			{
				exporter.DocumentSource = null;
			}
			return consent;
		}

		/// <summary>
		/// This method is called from InternalExportAsync activity.
		/// </summary>
		private Object InternalExportAsync(object data)
		{
			// The exporter's DocumentSource is cleared in finally, so the filter is detached
			// whether the export succeeds, is cancelled or fails.
			ExportActivity activity = (ExportActivity)_mainActivity;
			try
			{
				activity.LongOperationThrowIfCancelled(0);
				InternalExport(activity.Exporter, activity);
				activity.Finished(null, null);
				return null;
			}
			catch (Exception ex)
			{
				activity.Finished(null, ex);
				return null;
			}
			finally
			{
				activity.Exporter.DocumentSource = null;
			}
		}

		/// <summary>
		/// Performs synchronous document export.
		/// </summary>
		public void Export(ExportFilter exportFilter)
		{
			if (!BeginExport(exportFilter)) return;

			try
			{
				// No progress reports are made here. The exporter itself gets this source as its
				// execution context.
				InternalExport(exportFilter, this);
			}
			catch (Exception ex)
			{
				AddToLog(ex);
				if (!(ex is OperationCanceledException)) throw;
			}
			finally
			{
				exportFilter.DocumentSource = null;
				// The exporter is detached first, then the state is reset to Ready unless the
				// source was disposed during the export.
				if (!IsDisposed) BusyState = BeldaTorSourceBusyState.Ready;
			}
		}

		/// <summary>
		/// Performs asynchronous document export.
		/// </summary>
		public IAsyncActionWithProgress<Double> ExportAsyncEx(ExportFilter exportFilter)
		{
			lock (SyncObject)
			{
				#region Allow only one operation at a time
				// A declined options dialog produces a null operation instead of an exception, so
				// ExportAsync likewise returns a null Task.
				if (!BeginExport(exportFilter)) return null;

				ExportActivity activity =
					new ExportActivity() { Owner = this, Exporter = exportFilter };
				activity.Task = new Task<Object>(InternalExportAsync, activity.CancellationToken);

				_mainActivity = activity;
				activity.Task.Start();

				return activity;
				#endregion
			}
		}

		/// <summary>
		/// Performs asynchronous document export.
		/// </summary>
		public Task ExportAsync(ExportFilter exportFilter)
		{
			var export = ExportAsyncEx(exportFilter);
			return (export != null) ? ((ExportActivity)export).Task : null;
		}

		#endregion

		#region GetPage methods

		private void BeginGetPage()
		{
			if (IsDisposed) throw new InvalidOperationException();
		}

		/// <summary>
		/// This method is called from InternalGetPageAsync activity.
		/// </summary>
		private C1Page InternalGetPageAsync(object data)
		{
			// Page and link lookups can run several at a time, so the activity comes from the task
			// state argument, not from _mainActivity.
			GetPageActivity activity = (GetPageActivity)data;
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
		/// Returns the specified document page synchronously.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1Page GetPage(Int32 pageIndex)
		{
			BeginGetPage();
			// Synchronous page access ignores the main-activity state. It only requires the source
			// not to be disposed.
			return InternalGetPage(pageIndex, SyncActivitiesContext.Instance);
		}

		/// <summary>
		/// Returns the specified document page asynchronously.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Task<C1Page> GetPageAsync(Int32 pageIndex)
		{
			return ((GetPageActivity)GetPageAsyncEx(pageIndex)).Task;
		}

		/// <summary>
		/// Returns the specified document page asynchronously.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IAsyncOperationWithProgress<C1Page, Double> GetPageAsyncEx(Int32 pageIndex)
		{
			lock (SyncObject)
			{
				BeginGetPage();

				// Nested inside SyncObject. Activities take only the _activities lock when they
				// remove themselves, so completion never has to wait for SyncObject.
				lock (_activities)
				{
					// Concurrent requests for the same page index share one activity. They receive
					// the same operation object, and GetPageCompleted is raised once.
					GetPageActivity findActivity = _activities.FindGetPageActivity(pageIndex);
					if (findActivity != null) return findActivity;

					GetPageActivity activity =
						new GetPageActivity() { Owner = this, PageIndex = pageIndex };
					activity.Task = new Task<C1Page>(InternalGetPageAsync, activity, activity.CancellationToken);
					_activities.AddGetPageActivity(activity);

					activity.Task.Start();

					return activity;
				}
			}
		}

		/// <summary>
		/// Makes an attempt to return the specified loaded document page synchronously.
		/// </summary>
		/// <remarks><para>By default the page is not retrieved from the pages cache synchronously if it is possible.
		/// If user wants to be sure that a page will be retrieved from the pages cache synchronously (without any
		/// background operation) derived classes must check <see cref="BeldaTorSource"/> <b>Pages</b> collection.</para>
		/// <para>Do not call this method if it is documented as "Not supported" for this particular document source
		/// type. In this case you will get <see cref="InvalidOperationException"/> with appropriate message.</para>
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual C1Page GetLoadedPage(Int32 pageIndex)
		{
			return null; // Not supported in the base document source.
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsPageLoading(Int32 pageIndex)
		{
			lock (_activities)
			{
				// True only while an asynchronous request for that index is queued or running.
				return _activities.FindGetPageActivity(pageIndex) != null;
			}
		}

		#endregion

		#region GetLinkTargetPosition methods

		private void BeginGetLinkTargetPosition()
		{
			if (IsDisposed) throw new InvalidOperationException();
		}

		/// <summary>
		/// This method is called from <see cref="InternalGetLinkTargetPositionAsync"/> activity.
		/// </summary>
		private C1BookmarkPosition InternalGetLinkTargetPositionAsync(object data)
		{
			GetLinkTargetPositionActivity activity = (GetLinkTargetPositionActivity)data;
			try
			{
				activity.LongOperationThrowIfCancelled(0);
				C1BookmarkPosition pos = InternalGetLinkTargetPosition(activity.LinkTarget, activity);
				activity.Finished(pos, null);
				return pos;
			}
			catch (Exception ex)
			{
				activity.Finished(null, ex);
				return null;
			}
		}

		/// <summary>
		/// Returns the position of the specified link target synchronously.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1BookmarkPosition GetLinkTargetPosition(C1LinkTargetBase linkTarget)
		{
			BeginGetLinkTargetPosition();
			return InternalGetLinkTargetPosition(linkTarget, SyncActivitiesContext.Instance);
		}

		/// <summary>
		/// Returns the position of the specified link target asynchronously.
		/// </summary>
		/// <remarks>
		/// Derived classes must call the <see cref="OnGetLinkTargetPositionCompleted"/> method to make this event run.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IAsyncOperationWithProgress<C1BookmarkPosition, Double> GetBookmarkPositionAsyncEx(C1LinkTargetBase linkTarget)
		{
			lock (SyncObject)
			{
				BeginGetLinkTargetPosition();

				lock (_activities)
				{
					// Link targets are matched with Equals, so equal targets share one running
					// lookup.
					GetLinkTargetPositionActivity findActivity = _activities.FindGetBookmarkPositionActivity(linkTarget);
					if (findActivity != null) return findActivity;

					GetLinkTargetPositionActivity activity =
						new GetLinkTargetPositionActivity() { Owner = this, LinkTarget = linkTarget };
					activity.Task = new Task<C1BookmarkPosition>(InternalGetLinkTargetPositionAsync, activity, activity.CancellationToken);
					_activities.AddGetLinkTargetPositionActivity(activity);

					activity.Task.Start();

					return activity;
				}
			}
		}

		/// <summary>
		/// Returns the position of the specified link target asynchronously.
		/// </summary>
		/// <remarks>
		/// Derived classes must call the <see cref="OnGetLinkTargetPositionCompleted"/> method to make this event run.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Task<C1BookmarkPosition> GetBookmarkPositionAsync(C1LinkTargetBase linkTarget)
		{
			return ((GetLinkTargetPositionActivity)GetBookmarkPositionAsyncEx(linkTarget)).Task;
		}

		#endregion

		#region Print methods

		virtual internal bool IsPrintAllowed()
		{
			// Printing needs both an idle source and at least one generated page.
			return (_mainActivity == null) && PageCount > 0;
		}

		virtual internal void OnPrintTaskCompleted(Windows.Graphics.Printing.PrintTask printTask, Windows.Graphics.Printing.PrintTaskCompletedEventArgs e)
		{
			if (!IsDisposed)
			{
				BusyState = BeldaTorSourceBusyState.Ready;
				if (PrintTaskCompleted != null)
					PrintTaskCompleted(this, e);
			}
		}

		/// <summary>
		/// Initiates showing of the Print user interface for the <see cref="BeldaTorSource"/>.
		/// </summary>
		public async Task ShowPrintUIAsync(C1PrintOptions printOptions)
		{
			if (IsDisposed) throw new InvalidOperationException();
			if (!IsPrintAllowed()) throw new InvalidOperationException();
			// BusyState returns to Ready only in OnPrintTaskCompleted, not when the print UI call
			// returns.
			BusyState = BeldaTorSourceBusyState.Printing;
			await new C1DXPrintManager { DocumentSource = this, Options = printOptions }
				.ShowPrintUIAsync(PrintManager.GetForCurrentView(),
				Windows.ApplicationModel.Core.CoreApplication.GetCurrentView().Dispatcher);
		}

		/// <summary>
		/// Initiates showing of the Print user interface for the <see cref="BeldaTorSource"/>.
		/// </summary>
		public async Task ShowPrintUIAsync()
		{
			// Passes the shared default options instance, so settings chosen in the print UI can
			// be read back from DefaultPrintOptions.
			await ShowPrintUIAsync(_defaultPrintOptions);
		}

		#endregion

		#endregion

		#region Public members that are not abstract

		/// <summary>
		/// Gets a <see cref="C1PrintOptions"/> instance that represents the default customization options the user 
		/// sets when printing a <see cref="BeldaTorSource"/>.
		/// </summary>
		/// <remarks>
		/// After printing is complete, your app can serialize the properties of the <b>DefaultPrintOptions</b> and store them so 
		/// that next time the user prints your app, the customization options that the user selected with the print UI will appear 
		/// as the default using <see cref="BeldaTorSource.DefaultPrintOptions"/>.
		/// </remarks>
		public C1PrintOptions DefaultPrintOptions
		{
			get { return _defaultPrintOptions; }
		}

		public void ClearContent()
		{
			lock (SyncObject)
			{
				if (IsDisposed) throw new InvalidOperationException();
				// Content cannot be cleared while any operation, including printing, is in
				// progress.
				if (IsBusy) throw new InvalidOperationException();

				InternalClearContent();
				if (PageCount != 0)
				{
					PageCount = 0;
					FirePageCountChanged();
				}
				// The source counts as changed after clearing, so it must be generated again.
				Dirty = true;
			}
		}

		/// <summary>
		/// Stops all asynchronous operations.
		/// </summary>
		public void CancelAsync()
		{
			lock (SyncObject)
			{
				if (IsDisposed) throw new InvalidOperationException();
				if (_mainActivity == null) return;
				// Cancel only signals the main activity. The activity clears _mainActivity itself
				// in Finished, through RemoveReferenceFromOwner, and the wait below depends on
				// that.
				_mainActivity.Cancel();
			}
			// Spins outside the lock so that the finishing activity can run Finished, which does
			// not take SyncObject. If this wait ran inside the lock, an activity that needs
			// SyncObject could never finish.
			while (_mainActivity != null)
			{
				// Loop until the main activity finishes and is removed from the document source.
			}
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="BeldaTorSource"/> object has been disposed already.
		/// </summary>
		public bool IsDisposed
		{
			get { return _isDisposed; }
		}

		/// <summary>
		/// Gets the <see cref="LogEntryList"/> object that can be used to review the document source log.
		/// </summary>
		public LogEntryList Log
		{
			get { return _log; }
		}

		/// <summary>
		/// Gets or sets a value that indicates whether asynchronous methods will use the await pattern to handle exceptions.
		/// </summary>
		[DefaultValue(true)]
		public bool AsyncMethodsUseAwaitPattern
		{
			get
			{
				return _asyncMethodsUseAwaitPattern;
			}
			set
			{
				_asyncMethodsUseAwaitPattern = value;
			}
		}

		/// <summary>
		/// Gets a value that indicates whether the document source state has been changed after last generation.
		/// </summary>
		public bool Dirty
		{
			get
			{
				return _dirty;
			}
			internal set
			{
				// DirtyChanged is raised only on a real change.
				if (Dirty == value) return;
				_dirty = value;
				OnDirtyChanged();
			}
		}

		/// <summary>
		/// Gets an array of supported export types.
		/// </summary>
		public virtual ExportProvider[] SupportedExportProviders
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Gets a number of ready pages in the current generated document source.
		/// </summary>
		public Int32 PageCount
		{
			get { return _pageCount; }
			protected set { _pageCount = value; }
		}

		/// <summary>
		/// Gets a value that indicates whether the document source is in free state and new methods may be started or it
		/// is busy with an active asynchronous methods.
		/// </summary>
		public BeldaTorSourceBusyState BusyState
		{
			get { return _busyState; }
			protected set
			{
				// BusyStateChanged is raised only on a real change.
				if (_busyState == value) return;

				_busyState = value;

				OnBusyStateChanged();
			}
		}

		/// <summary>
		/// Gets a value indicating whether the document source is busy with an active asynchronous methods.
		/// </summary>
		public Boolean IsBusy
		{
			get { return _busyState != BeldaTorSourceBusyState.Ready; }
		}

		/// <summary>
		/// Gets or sets whether the document to be paginated (divided into pages).
		/// </summary>
		public Boolean Paginated
		{
			get
			{
				return _paginated;
			}
			set
			{
				// Assigning the current value is accepted even when the feature is unsupported.
				// Only an actual change is checked against Features and marks the source Dirty.
				if (value == _paginated) return;
				if (value && !this.Features.SupportsPaginated)
				{
					throw new Exception(String.Format(Strings.PaginatedNotSupported, GetType().Name));
				}
				if (!value && !this.Features.SupportsNonPaginated)
				{
					throw new Exception(String.Format(Strings.NonPaginatedNotSupported, GetType().Name));
				}
				_paginated = value;
				Dirty = true;
			}
		}

		/// <summary>
		/// Gets collection of specific parameters of a document source.
		/// </summary>
		public ParameterCollection Parameters
		{
			get { return _parameters; }
		}

		#endregion

		#region Events

		public event EventHandler<PrintTaskCompletedEventArgs> PrintTaskCompleted;

		/// <summary>
		/// Occurs when an asynchronous generation operation completes.
		/// </summary>
		public event EventHandler<AsyncCompletedEventArgs> GenerateCompleted;

		/// <summary>
		/// Occurs when an asynchronous getting page operation completes.
		/// </summary>
		/// <remarks><para>The most important event arg properties are <b>PageIndex</b> and <b>Page</b>.</para>
		/// <para> The purpose of this method is restored from early version DocumentSource.PagesLoaded() method.</para>
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public event EventHandler<GetPageCompletedEventArgs> GetPageCompleted;

		/// <summary>
		/// Occurs when an asynchronous execute action operation completes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public event EventHandler<ExecuteActionCompletedEventArgs> ExecuteActionCompleted;

		/// <summary>
		/// Occurs when an asynchronous parameters validation operation completes.
		/// </summary>
		public event EventHandler<ValidateParametersCompletedEventArgs> ValidateParametersCompleted;

		/// <summary>
		/// Occurs when an asynchronous getting page operation completes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public event EventHandler<GetLinkTargetPositionCompletedEventArgs> GetLinkTargetPositionCompleted;

		/// <summary>
		/// Occurs when an asynchronous export operation completes.
		/// </summary>
		public event EventHandler<ExportCompletedEventArgs> ExportCompleted;

		/// <summary>
		/// Occurs when <see cref="BusyState"/> of the document source is changed.
		/// </summary>
		public event EventHandler BusyStateChanged;

		public event EventHandler DirtyChanged;

		/// <summary>
		/// Occurs when an active document source generates large portion of document.
		/// </summary>
		public event LongOperationEventHandler LongOperation;

		/// <summary>
		/// Occurs when a number of pages of a paginated document has been changed or when an estimated PageCount value has been changed.
		/// </summary>
		public event EventHandler PageCountChanged;

		/// <summary>
		/// Occurs after the document source has finished loading pages (or after canceling of page loading).
		/// </summary>
		/// <remarks>
		/// This event is raised also when document source pages are cleared (when PageCount == 0).
		/// This is necessary for updating new PageCount after Generate() or Dispose().
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public event PagesLoadedEventHandler PagesLoaded;

		/// <summary>
		/// Occurs after all pages have been cleared.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public event EventHandler PagesClear;

		/// <summary>
		/// Occurs when security error arise while a document source is working (if an event handler isn't specified then
		/// class throws <see cref="SecurityException"/> exception).
		/// </summary>
		public event SecurityErrorEventHandler SecurityError;
		#endregion

		#region IExecutionContext

		/// <summary>
		/// The source used as a context for synchronous calls cannot be cancelled through a token.
		/// Only its LongOperation handlers can stop the work.
		/// </summary>
		CancellationToken IExecutionContext.CancellationToken
		{
			get { return CancellationToken.None; }
		}

		Boolean IExecutionContext.OnLongOperation(Double complete, Boolean canCancel)
		{
			return OnLongOperation(complete, canCancel);
		}

		#endregion
	}
}
