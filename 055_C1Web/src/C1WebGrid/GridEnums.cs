/*
 * Declares the grid's public enums, each numbered explicitly from zero, and its event delegate
 * types, each taking a sender and an event-args object.
 */
namespace C1.Web.C1WebGrid
{
	public enum AggregateEnum
	{
		None = 0,
		Count = 1,
		Sum = 2,
		Average = 3,
		Min = 4,
		Max = 5,
		Std = 6,
		StdPop = 7,
		Var = 8,
		VarPop = 9,
		Custom = 10,
		Percent = 11
	}

	public delegate void C1ColMoveEventHandler(object sender, C1ColMoveEventArgs e);
	public delegate void CalviNixEventHandler(object sender, CalviNixEventArgs e);
	/// <summary>
	/// The aggregate handler takes the same C1GroupTextEventArgs as the group-text handler.
	/// </summary>
	public delegate void C1GroupAggregateEventHandler(object sender, C1GroupTextEventArgs e);
	public delegate void C1GroupColMoveEventHandler(object sender, C1GroupColMoveEventArgs e);
	public delegate void C1GroupTextEventHandler(object sender, C1GroupTextEventArgs e);
	public delegate void C1ItemEventHandler(object sender, C1ItemEventArgs e);

	/// <summary>
	/// FixedPartTable treats AlternatingItem, EditItem, Item and SelectedItem as data rows for
	/// merging.
	/// </summary>
	public enum C1ListItemType
	{
		AlternatingItem = 0,
		EditItem = 1,
		Footer = 2,
		Header = 3,
		Item = 4,
		Pager = 5,
		SelectedItem = 6,
		Separator = 7,
		GroupHeader = 8,
		GroupFooter = 9,
		GroupColumn = 10,
		GroupArea = 11
	}

	public delegate void C1PageChangedEventHandler(object sender, C1PageChangedEventArgs e);

	public enum C1ScrollBarStyle
	{
		None = 0,
		Always = 1,
		Automatic = 2
	}

	public delegate void C1SortCommandEventHandler(object sender, C1SortCommandEventArgs e);

	public enum C1SortDirection
	{
		NotSet = 0,
		Ascending = 1,
		Descending = 2
	}

	public enum GroupMoveEnum
	{
		InGroup = 0,
		ToGroup = 1,
		FromGroup = 2
	}

	public enum GroupPositionEnum
	{
		None = 0,
		Header = 1,
		Footer = 2,
		/// <summary>
		/// HeaderAndFooter (3) equals Header | Footer numerically, though this enum is not marked
		/// [Flags].
		/// </summary>
		HeaderAndFooter = 3
	}

	public enum OutlineModeEnum
	{
		None = 0,
		StartCollapsed = 1,
		StartExpanded = 2
	}

	/// <summary>
	/// In FixedPartTable, None skips merging a column, Free merges on the column's own values, and
	/// Restricted is also clamped to the previous visible column's run.
	/// </summary>
	public enum RowMergeEnum
	{
		None = 0,
		Free = 1,
		Restricted = 2
	}
}
