/*
 * Declares an empty public class in this namespace, with no members, state or behavior.
 */
namespace C1.WPF.TileView.Design

{
	public class ProvideAttributeTable
	{
	}
}
