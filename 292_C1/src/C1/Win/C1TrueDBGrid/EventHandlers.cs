// The handler delegates of the grid's events (C1TrueDBGrid.Events.cs) whose event data 451's EventArgs.cs declares
// and that no part declares in this namespace (GridInterfaces.cs and Design.Unbound.cs hold the others; 104's
// delegates of these names take the list's own event data).
namespace C1.Win.C1TrueDBGrid
{
	/// <summary>Handles an event that names a band of the hierarchical view (Expand, Collapse).</summary>
	public delegate void BandEventHandler(object sender, BandEventArgs e);
	/// <summary>Handles the BeforeColEdit event.</summary>
	public delegate void BeforeColEditEventHandler(object sender, BeforeColEditEventArgs e);
	/// <summary>Handles the BeforeColUpdate event.</summary>
	public delegate void BeforeColUpdateEventHandler(object sender, BeforeColUpdateEventArgs e);
	/// <summary>Handles the ComboSelected event.</summary>
	public delegate void ComboEventHandler(object sender, ComboEventArgs e);
	/// <summary>Handles the CustomizeFilterEditor event.</summary>
	public delegate void CustomizeFilterEditorEventHandler(object sender, CustomizeFilterEditorEventArgs e);
	/// <summary>Handles the FetchCellTips event.</summary>
	public delegate void FetchCellTipsEventHandler(object sender, FetchCellTipsEventArgs e);
	/// <summary>Handles the FetchFilterStyle event.</summary>
	public delegate void FetchFilterStyleEventHandler(object sender, FetchFilterStyleEventArgs e);
	/// <summary>Handles the Sort, Filter, AfterSort and AfterFilter events.</summary>
	public delegate void FilterEventHandler(object sender, FilterEventArgs e);
	/// <summary>Handles the GroupHeadClick event.</summary>
	public delegate void GroupColEventHandler(object sender, GroupColEventArgs e);
	/// <summary>Handles the GroupColMove event.</summary>
	public delegate void GroupColMoveEventHandler(object sender, GroupColMoveEventArgs e);
	/// <summary>Handles the GroupInterval event.</summary>
	public delegate void GroupIntervalEventHandler(object sender, GroupIntervalEventArgs e);
	/// <summary>Handles the GroupText and GroupAggregate events.</summary>
	public delegate void GroupTextEventHandler(object sender, GroupTextEventArgs e);
	/// <summary>Handles the OwnerDrawCell and OwnerDrawCellPrint events.</summary>
	public delegate void OwnerDrawCellEventHandler(object sender, OwnerDrawCellEventArgs e);
	/// <summary>Handles the OwnerDrawPageHeader and OwnerDrawPageFooter events.</summary>
	public delegate void OwnerDrawPageEventHandler(object sender, OwnerDrawPageEventArgs e);
}
