using C1;
using C1.Data.ClientDb;
using C1.LiveLinq.LiveViews;

/// <summary>
/// Adds an include of related entities along a path to the base query; the set of rows is not
/// changed.
/// </summary>
internal class PathIncludeView<T0>: SourceViewBase<T0>
{
	/// <summary>
	/// Gets the kind of this view.
	/// </summary>
	public override ViewOption SourceKind
	{
		get { return ViewOption.Fourth; }
	}

	/// <summary>
	/// Gets the path of related entities to be included.
	/// </summary>
	public new string ViewLoaded { get; private set; }

	public PathIncludeView(ClientViewBase<T0> dv, string path)
		: this(dv, path, dv.RealView)
	{
	}

	private PathIncludeView(ClientViewBase<T0> dv, string path, ViewImpl<T0> h)
		: base(dv, h)
	{
		// The path may be neither null nor empty, since it is passed straight to Include.
		Argument.NotNullOrEmpty(path, "path");
		ViewLoaded = path;
	}

	public override bool IsActive
	{
		get { return false; }
	}

	internal override ClientQuery<T0> CreateBaseQuery()
	{
		var baseQuery = base.CreateBaseQuery();
		// A null base query is passed through unchanged rather than given an include.
		if (baseQuery != null)
			baseQuery = baseQuery.Include(ViewLoaded);
		return baseQuery;
	}

	protected override ViewImpl<T0> Clone(ViewImpl<T0> pres)
	{
		return new PathIncludeView<T0>(Source, ViewLoaded, pres);
	}
}
