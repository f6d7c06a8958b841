/*
 * Wraps an inner view and fills it from a ClientTable: Load builds a request from CreateBaseQuery,
 * StartLoad cancels any running load and tags the new one with a version number, and BeginLoad
 * sends the request while deferring maintenance, then rebuilds the view on success. Completion
 * reports through RaiseLoaded, which records successful rows in a per-view query result cache and
 * raises ViewLoaded, while IsLoadingData and HasLoaded report progress through PropertyChanged.
 * The Invalidated event of a successful result is hooked so that subclasses overriding
 * RequiresReload reload when it fires. Subclasses supply the table, scope and base query and must
 * call InitializeCache in their constructor, because Dispose and RaiseLoaded use the cache.
 */
using System;
using System.ComponentModel;
using System.Linq;
using C1;
using C1.Data;
using C1.Data.ClientDb;
using C1.LiveLinq.LiveViews;
using C1.LiveLinq.Listeners.Weak;
using C1.LiveLinq.Threading;
using C1.LiveLinq.Utils;

/// <summary>
/// Base for views receiving data via ClientTable.
/// </summary>
/// <typeparam name="T"></typeparam>
internal abstract class ClientViewBase<T> : ProxyViewImpl<T>, INotifyPropertyChanged
{
    #region Table, Scope, Parent, Seeds, Permissions

    public abstract ViewOption SourceKind { get; }

    internal abstract ClientTable<T> Table { get; }

    public abstract ClientScope Scope { get; }

    protected abstract override ViewImpl<T> Clone(ViewImpl<T> source);
    #endregion

    #region MagicPerformer

    private QueryResultCache cache;

    internal ViewImpl<T> RealView
    {
        get { return Real; }
        set { Real = value; }
    }

    internal virtual Boolean SupportsChanges
    {
        get { return true; }
    }

    internal Event InvalidationEvent = new Event();

    /// <summary>
    /// Auto loading starts enabled, so OnExpectedToBeLoaded and OnInvalidated load unless AutoLoad
    /// is turned off.
    /// </summary>
    public ClientViewBase(ViewImpl<T> view)
        : base(view)
    {
        this.autoLoad = true;
    }

    protected void InitializeCache()
    {
        cache = Scope.CreateSession(5);
    }

    protected override void Dispose(Boolean disposing)
    {
        cache.Release();
        base.Dispose(disposing);
    }

    public ClientView<T> TypedWrapper
    {
        get { return (ClientView<T>)this.Wrapper; }
    }

    public override View<T> CreateWrapper()
    {
        return new ClientView<T>(this);
    }

    #endregion

    #region DB Interop Overrides

    internal virtual ClientQuery<T> CreateBaseQuery()
    {
        return ClientQuery<T>.Empty;
    }

    internal IRemoteQuery<T> CreateRemoteQuery()
    {
        return CreateBaseQuery().Apply(Table.BaseQuery.Query, true);
    }
    #endregion

    #region Triggering

    protected internal void OnInvalidated()
    {
        // Listeners are notified first; a reload follows only if something has already tried to
        // load this view, so invalidation alone never loads a view that was never loaded.
        InvalidationEvent.Trigger();
        if (this.WasAttemptedToLoad && autoLoad)
            Load();
    }

    #endregion

    #region ViewImpl extensions

    Boolean autoLoad;

    public Boolean AutoLoad
    {
        get { return autoLoad; }
        set { autoLoad = value; }
    }

    protected virtual Boolean RequiresReload
    {
        get { return false; }
    }

    public override void OnExpectedToBeLoaded()
    {
        if (autoLoad)
            EnsureLoaded();
    }

    #endregion


    Boolean _isLoadingData;

    public Boolean IsLoadingData
    {
        get { return _isLoadingData; }
        set
        {
            // PropertyChanged is raised only on an actual change, so assigning the same value
            // again stays silent.
            if (_isLoadingData == value)
                return;

            _isLoadingData = value;
            NotifyPropertyChanged("IsLoadingData");
        }
    }

    Boolean _hasLoaded;
    public Boolean HasLoaded
    {
        get { return _hasLoaded; }
        private set
        {
            if (_hasLoaded == value)
                return;

            _hasLoaded = value;
            NotifyPropertyChanged("HasLoaded");
        }
    }

    #region Reload

    public sealed override void Load(Boolean forceLoad = false)
    {
        StartLoad(new ClientTableRequest<T>(CreateBaseQuery(), forceLoad));
    }

    protected Int32 loadVersion2;
    private IDisposable _currentLoad;
    private IClientQueryResult<T> _queryResult;

    internal void StartLoad(ClientTableRequest<T> request)
    {
        var query = request.Query;
        this.MarkLoadAttempt();

        // A newer load supersedes the running one: its handle is disposed, which cancels the
        // request through the disposable returned by BeginLoad.
        if (_currentLoad != null)
            _currentLoad.Dispose();

        this.IsLoadingData = true;

        try
        {
            // The captured version lets the completion callback detect that it belongs to a
            // superseded load; after two calls, the first callback sees 1 against 2 and returns
            // without touching any state.
            loadVersion2++;
            var localVersion = loadVersion2;
            _currentLoad = BeginLoad(request, result =>
                {
                    if (localVersion != loadVersion2)
                        return;

                    _currentLoad = null;
                    this.IsLoadingData = false;
                    if (result.State == QueryResultState.Success)
                    {
                        // Only a successful result replaces the stored one, and the Invalidated
                        // handler moves with it, so at most one result is watched.
                        if (_queryResult != null)
                            _queryResult.Invalidated -= DoOnInvalidated;
                        _queryResult = result;
                    }

                    // Other result states raise no ViewLoaded.
                    if (result.State == QueryResultState.Success ||
                        result.State == QueryResultState.Failed)

                    {
                        RaiseLoaded(query, ClientViewLoadedEventArgs.FromQueryResult(result));
                    }

                    if (result.State == QueryResultState.Success)
                    {
                        _queryResult.Invalidated += DoOnInvalidated;
                    }

                });
        }
        catch (Exception e)
        {
            // A synchronous failure of BeginLoad becomes a Loaded event with no items and the
            // exception, which RaiseLoaded rethrows unless it is marked handled.
            IsLoadingData = false;
            RaiseLoaded(query, new ClientViewLoadedEventArgs(Enumerable.Empty<Object>(), 0, e, null));
        }
    }

    private void DoOnInvalidated()
    {
        // RequiresReload is false here, so invalidation of a loaded result reloads only in
        // subclasses that override it.
        if (this.RequiresReload)
            this.Load();
    }

    internal virtual IDisposable BeginLoad(ClientTableRequest<T> request, Action<IClientQueryResult<T>> onFinished)
    {

        // Maintenance stays deferred while the table request runs and is resumed before Rebuild,
        // whether the request completes or is cancelled.
        var deferredMaintenanceDuringLoading = DeferMaintenance();
        var result = Table.Request(request);
        // The completion is posted to Trampoline.Current rather than run inside Finished, so
        // Rebuild and onFinished run from the trampoline.
        result.Finished += () =>
            Trampoline.Current.Post(() =>
            {
                deferredMaintenanceDuringLoading.Dispose();
                if (result.IsSuccess)
                    this.Rebuild();
                onFinished(result);
            });

        return Disposable.Create(() =>
            {
                result.Cancel();
                deferredMaintenanceDuringLoading.Dispose();
            });
    }

    public void CancelLoad()
    {
        if (_currentLoad != null)
        {
            _currentLoad.Dispose();
            _currentLoad = null;
            IsLoadingData = false;
        }
    }

    #endregion

    #region ImpactDetails

    public event Action<ClientViewLoadedEventArgs> ViewLoaded;

    internal void RaiseLoaded(ClientQuery<T> dependency, ClientViewLoadedEventArgs args)
    {
        // Results that arrive after disposal are dropped.
        if (IsDisposedOrDisposing)
            return;

        if (!args.HasError)
        {
            HasLoaded = true;
            // Rows are cached under the query they answered; a failed load neither sets HasLoaded
            // nor touches the cache.
            cache.Add(Table, dependency, args.Items.Cast<Object>());
        }

        var ch = ViewLoaded;
        if (ch != null)
            ch(args);

        // The exception escapes to the caller unless IsErrorHandled is true after the ViewLoaded
        // handlers have run.
        if (args.HasError && !args.IsErrorHandled)
            throw args.Error;
    }

    #endregion

    #region INotifyPropertyChanged
    public event PropertyChangedEventHandler PropertyChanged;

    internal void NotifyPropertyChanged(String info)
    {
        PropertyChangedEventHandler ch = PropertyChanged;
        if (ch != null)
            ch(this, new PropertyChangedEventArgs(info));
    }

    #endregion

    public virtual Boolean IsFinal { get { return false; } }

    internal void ThrowIfFinal()
    {
        if (!IsFinal)
            return;

        var type = this.TypedWrapper.GetType().Name;
        // The generic arity suffix is removed, so a wrapper type named ClientView`1 appears as
        // ClientView in the message.
        var index = type.IndexOf('`');
        if (index >= 0)
            type = type.Substring(0, index);

        throw new InvalidOperationException(EMData.ClientView_IsFinal.InvariantFormat(type));
    }
}
