/*
 * Declares the shared contracts of the data-source layer, spread over four namespaces and holding
 * no logic. It has enums for filter comparisons, for how filters are combined and for virtual-mode
 * kinds, plus the interfaces that a data source, a control-handler source, a client view and a
 * client query result expose. A metadata workspace resolves a CLR type to its entity type.
 * IClientView joins collection-view, change-notification and control-handler contracts, and
 * IClientQueryResult layers invalidation and change events over IQueryResult.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using C1.Data.ClientDb;
using C1.Data.DataSource;

namespace C1.Data.DataSource
{
    /// <summary>
    /// And is 0, so an unset value of this enum combines filters with And.
    /// </summary>
    public enum FilterDescriptorLogicalOperator
    {
        And = 0,
        Or = 1,
    }

    /// <summary>
    /// Values 0 to 5 are ordered comparisons and 6 to 9 are text or containment tests; the default,
    /// 0, is IsLessThan.
    /// </summary>
    public enum FilterOperator
    {
        IsLessThan = 0,
        IsLessThanOrEqualTo = 1,
        IsEqualTo = 2,
        IsNotEqualTo = 3,
        IsGreaterThanOrEqualTo = 4,
        IsGreaterThan = 5,
        StartsWith = 6,
        EndsWith = 7,
        Contains = 8,
        IsContainedIn = 9,
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IC1DataSource
    {
        C1DataSourceScope DataSourceScope { get; }
        int BeginInitDepth { get; }
        IEnumerable ViewSources { get; }
        IEnumerable ViewSourceCollection { get; }
        Type ContextType { get; }
        ClientScope ClientScope { get; }
        void InitFromPropertyBag();
        bool SingleElementDesignData { get; }
        void Load();
        void Refresh();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IControlHandlerSource
    {
        ClientScope Scope { get; }
        LookupInfo GetLookupInfo(string propertyName);
        IDisposable AttachControlHandler(object control, BaseControlHandler handler);
        ICollectionView View { get; }
    }

    /// <summary>
    /// None is 0 and is therefore what an unset field of this type holds.
    /// </summary>
    public enum VirtualModeKind
    {
        None = 0,
        Managed = 1,
        Unmanaged = 2,
    }
}

namespace  C1.Data
{
    using System;
    using System.Collections;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using C1.Data.DataSource;

    /// <summary>
    /// Lets one object serve as a bindable collection view and also be loaded on demand through
    /// Load, CancelLoad, AutoLoad and the Loaded event.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IClientView : ICollectionView, IEnumerable, INotifyCollectionChanged, INotifyPropertyChanged, IControlHandlerSource
    {
        C1.Data.ClientDb.ClientTable Table { get; }
        void Load();
        void CancelLoad();
        bool AutoLoad { get; set; }
        bool IsLoading { get; }
        bool IsLoaded { get; }
        event EventHandler<ClientViewLoadedEventArgs> Loaded;
        IDisposable Bind(Action<C1.LiveLinq.SourceChangeEventArgs<object>> handler);
        ICollectionView CreateCollectionView();
        IClientView Include(string path);
    }
}

namespace C1.Data.ClientDb
{
    /// <summary>
    /// Adds an IsValid flag paired with the Invalidated event, plus item and total-count change
    /// events, to a plain query result.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IClientQueryResult<T> : IQueryResult<T>
    {
        ClientQuery<T> Query { get; }
        event NotifyCollectionChangedEventHandler ItemsChanged;
        event Action TotalItemCountChanged;
        bool IsValid { get; }
        event Action Invalidated;
    }
}

namespace C1.Data.ClientDb.Metadata
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IClientMetadataWorkspace
    {
        ClientEntityType GetEntityType(Type clrType);
    }
}
