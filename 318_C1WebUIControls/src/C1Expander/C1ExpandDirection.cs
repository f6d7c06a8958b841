// C1ExpandDirection stands in no part; written here from its callers (the expander, the header content control,
// the accordion and the nav panel): the side the content expands to.
namespace C1.Web.UI.Controls.C1Expander
{
	/// <summary>The side of the header the content expands to.</summary>
	public enum C1ExpandDirection
	{
		Top,
		Right,
		Bottom,
		Left
	}
}
