/*
 * A view layered on a source view that must support changes. It reuses the source's scope, table
 * and base query, listens to the source's invalidations, and drops that subscription when
 * disposed.
 */
using System;
using C1;
using C1.Data;
using C1.Data.ClientDb;
using C1.LiveLinq.LiveViews;

internal abstract class SourceViewBase<T> : ClientViewBase<T>
{
	IDisposable updateSubscription;

	public ClientViewBase<T> Source { get; private set; }

	public virtual bool IsActive
	{
		get { return true; }
	}

	public override ClientScope Scope
	{
		get { return Source.Scope; }
	}

	public SourceViewBase(ClientViewBase<T> source, ViewImpl<T> impl)
		: base(impl)
	{
		Argument.NotNull(source, "source");
		Argument.ThrowIf(!source.SupportsChanges, "source");

		source.ThrowIfFinal();
		// Source is set before the subscription and InitializeCache, since Scope, Table and
		// CreateBaseQuery all read it.
		Source = source;

		updateSubscription = Source.InvalidationEvent.Subscribe(OnInvalidated);

		InitializeCache();
	}

	protected override void Dispose(bool disposing)
	{
		base.Dispose(disposing);
		updateSubscription.Dispose();
	}

	internal override ClientTable<T> Table
	{
		get
		{
			return Source.Table;
		}
	}

	internal override ClientQuery<T> CreateBaseQuery()
	{
		return Source.CreateBaseQuery();
	}
}
