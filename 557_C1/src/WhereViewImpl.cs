/*
 * Filters rows by a predicate in two places: the selection view over the source rows filters
 * locally, and CreateBaseQuery adds the same predicate, wrapped as an item filter, to the query
 * used for loading. Clone passes the same function to the new instance.
 */
using C1.Data;
using C1.Data.ClientDb;
using C1.LiveLinq.Expressions;
using C1.LiveLinq.LiveViews;
using C1.LiveLinq.LiveViews.Selection;

/// <summary>
/// Filters the items by a predicate.
/// </summary>
/// <typeparam name="T0"></typeparam>
internal class WhereViewImpl<T0> : SourceViewBase<T0>
{
	private IItemFilter<T0> _filter;
	private Function<T0, bool> _function;

	/// <summary>
	/// Gets the predicate used for filtering.
	/// </summary>
	public Function<T0, bool> Filter
	{
		get { return _function; }
		// Setting the function also rebuilds _filter, so the local predicate and the query filter
		// stay in step.
		private set
		{
			_function = value;
			_filter = ItemFilters.CreateFilterFromFunction(value);
		}
	}

	public override ViewOption SourceKind
	{
		get { return ViewOption.Third; }
	}

	internal override ClientQuery<T0> CreateBaseQuery()
	{
		var baseQuery = base.CreateBaseQuery();
		if (baseQuery != null)
			baseQuery = baseQuery.Where(_filter);
		return baseQuery;
	}

	public WhereViewImpl(ClientViewBase<T0> dv, Function<T0, bool> filter)
		: this(dv, new SelectionSetView<T0>(dv.RealView.MakeUnaryViewArgs(), filter), filter)
	{
	}

	private WhereViewImpl(ClientViewBase<T0> dv, ViewImpl<T0> pres, Function<T0, bool> filter)
		: base(dv, pres)
	{
		Filter = filter;
	}

	protected override ViewImpl<T0> Clone(ViewImpl<T0> pres)
	{
		return new WhereViewImpl<T0>(Source, pres, _function);
	}
}
