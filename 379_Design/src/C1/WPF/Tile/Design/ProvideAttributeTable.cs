/*
 * Declares an empty public class in the tile design namespace, with no members, state or behavior.
 */
using System.Windows;
using System.Windows.Markup;

using System.Windows.Controls;

namespace C1.WPF.Tile.Design
{
	public class ProvideAttributeTable
	{
	}
}
