// TabDirection and TabAlignment stand in no part; written here from their callers (the tab strip and the tab
// control): the side the tabs stand on, and where they stand along it.
namespace C1.Web.UI.Controls.C1TabStrip
{
	/// <summary>The side of the content the tabs stand on.</summary>
	public enum TabDirection
	{
		Top,
		Right,
		Bottom,
		Left
	}

	/// <summary>Where the tabs stand along their side.</summary>
	public enum TabAlignment
	{
		Left,
		Center,
		Right
	}
}
