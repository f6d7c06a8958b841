/*
 * Wraps an existing view as a read-only client view over one seeded ClientTable and scope, with an
 * empty base query and clearing refused.
 */
using System;
using C1.Data;
using C1.Data.ClientDb;
using C1.LiveLinq.LiveViews;

/// <summary>
/// Read-only view
/// </summary>
internal class ReadOnlyClientView<T> : ClientViewBase<T>
{
    private ClientTable<T> seed;
    private ClientScope _scope;

    public override ViewOption SourceKind
    {
        get { return ViewOption.First; }
    }

    internal override ClientQuery<T> CreateBaseQuery()
    {
        return ClientQuery<T>.Empty;
    }

    internal override ClientTable<T> Table
    {
        get { return seed; }
    }

    public override ClientScope Scope
    {
        get { return _scope; }
    }

    protected override Boolean ChangeWrapper
    {
        get { return true; }
    }

    public ReadOnlyClientView(ClientScope scope, ClientTable<T> seededtable, ViewImpl<T> originalView)
        : base(originalView)
    {
        _scope = scope;
        seed = seededtable;
        // Required before any load completes or the view is disposed, since the base class uses
        // the cache in both.
        InitializeCache();
    }

    protected override ViewImpl<T> Clone(ViewImpl<T> source)
    {
        // Clones share the scope and table but create their own cache.
        return new ReadOnlyClientView<T>(Scope, Table, source);
    }

    public override Boolean CanClear
    {
        get { return false; }
    }

    public override void Clear()
    {
        throw new NotSupportedException();
    }
}
